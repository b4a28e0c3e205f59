/*
 * Walks a Visual Studio project depth first: items, their nested items and the code elements in
 * each file's code model. It calls one callback for every code element it reaches, including
 * nested ones.
 */
using System;
using VsWebSite;
using EnvDTE;

namespace Telerik.Reporting.Vs.Common
{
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

        /// <summary>
        /// The file's own code elements are visited before its child project items.
        /// </summary>
        public void Visit(ProjectItem projectItem)
        {
            if (projectItem == null)
            {
                return;
            }

            FileCodeModel fileCodeModel;
            // Reading FileCodeModel can throw for some items; such an item is treated as having no
            // code model, and its child items are still walked.
            try
            {
                fileCodeModel = projectItem.FileCodeModel;
            }
            catch (System.Exception)
            {
                fileCodeModel = null;
                // silence
            }
            if (fileCodeModel != null)
            {
                this.Visit(fileCodeModel.CodeElements);
            }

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
                    // The callback runs on an element before its children, so parents are always
                    // reported ahead of their members.
                    this.callback(codeElement);
                    this.Visit(codeElement.Children);
                }
            }
        }
    }
}
