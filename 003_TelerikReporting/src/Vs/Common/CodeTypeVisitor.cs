/*
 * Visits every code element in a project through CodeElementVisitor and passes on only those that
 * are code types to the callback.
 */
using VsWebSite;
using EnvDTE;

namespace Telerik.Reporting.Vs.Common
{
    internal class CodeTypeVisitor
    {
        public delegate void CodeTypeVisitorCallback(CodeType codeTypeElement);

        private readonly CodeTypeVisitorCallback callback;

        public CodeTypeVisitor(CodeTypeVisitorCallback callback)
        {
            this.callback = callback;
        }

        public void Visit(EnvDTE.Project project)
        {
            CodeElementVisitor visitor = new CodeElementVisitor(VisitorFunc);
            visitor.Visit(project);
        }

        /// <summary>
        /// A null callback is allowed; elements are then walked but nothing is reported.
        /// </summary>
        void VisitorFunc(CodeElement element)
        {
            if (element is CodeType && callback != null)
                callback((CodeType)element);
        }
    }
}
