using System;
using VsWebSite;
using EnvDTE;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// Walks a project depth-first and calls the callback on every code element, parents before
    /// their children.
    /// </summary>
    internal class CodeElementVisitor
    {
        public delegate void CodeElementVisitorCallback(CodeElement codeElement);

        private readonly CodeElementVisitorCallback callback;

        public CodeElementVisitor(CodeElementVisitorCallback callback)
        {
            this.callback = callback;
        }

        public void Visit(Project project)
        {
            if (project != null)
                Visit(project.ProjectItems);
        }

        public void Visit(ProjectItem projectItem)
        {
            if (projectItem == null)
            {
                return;
            }

            FileCodeModel fcm;
            // Some item kinds throw when asked for a code model; they are treated as having none,
            // and their child items are still visited.
            try
            {
                fcm = projectItem.FileCodeModel;
            }
            catch (System.Exception)
            {
                fcm = null;
                // silence
            }
            if (fcm != null)
            {
                this.Visit(fcm.CodeElements);
            }

            // Child items, such as dependent files under a designer item, are walked after the
            // item's own code.
            this.Visit(projectItem.ProjectItems);
        }

        public void Visit(ProjectItems projectItems)
        {
            if (projectItems != null)
            {
                foreach (ProjectItem projectItem in projectItems)
                {
                    this.Visit(projectItem);
                }
            }
        }

        public void Visit(CodeElements codeElements)
        {
            if (codeElements != null)
            {
                foreach (CodeElement codeElement in codeElements)
                {
                    this.callback(codeElement);
                    this.Visit(codeElement.Children);
                }
            }
        }
    }
}
