/*
 * Base page for the upgrade wizard: it keeps an optional UpgradeContext for subclasses and finds a
 * directory for a Visual Studio solution. GetSolutionPath uses the solution file's folder if there
 * is one. Otherwise it asks GetProjectPath for each project in turn, which searches nested
 * sub-projects recursively. An empty string means nothing was found.
 */
using System.ComponentModel;
using Telerik.Reporting.UpgradeWizard.Engine;

namespace Telerik.Reporting.UpgradeWizard
{
    class UpgradeWizardPage : WizardFramework.Themes.Lite.WizardPage
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        UpgradeContext context;
        private IContainer components = null;

        #region Construction
        protected UpgradeWizardPage()
        {
            this.InitializeComponent();
        }

        protected UpgradeWizardPage(UpgradeContext context)
        {
            this.InitializeComponent();
            // Stored as given, with no null check, so Context may return null.
            this.context = context;
        }
        #endregion

        protected UpgradeContext Context
        {
            get { return this.context; }
        }

        protected static string GetSolutionPath(EnvDTE.Solution solution)
        {
            if (!string.IsNullOrEmpty(solution.FullName))
            {
                return System.IO.Path.GetDirectoryName(solution.FullName);
            }

            // Lets a solution with no Projects collection return empty instead of failing in the
            // loop below.
            if (solution.Projects == null)
            {
                return string.Empty;
            }

            // The first project yielding a non-empty path wins, in enumeration order.
            foreach (EnvDTE.Project project in solution.Projects)
            {
                string projectPath = GetProjectPath(project);
                if (!string.IsNullOrEmpty(projectPath))
                {
                    return projectPath;
                }
            }

            return string.Empty;
        }

        private static string GetProjectPath(EnvDTE.Project project)
        {
            if (!string.IsNullOrEmpty(project.FullName))
            {
                return System.IO.Path.GetDirectoryName(project.FullName);
            }

            if (project.ProjectItems == null)
            {
                return string.Empty;
            }

            // Items that hold a SubProject are searched depth-first, so deeply nested projects can
            // supply the path.
            foreach (EnvDTE.ProjectItem projectItem in project.ProjectItems)
            {
                EnvDTE.Project subProject = projectItem.SubProject;
                if (subProject != null)
                {
                    string subProjectPath = GetProjectPath(subProject);
                    if (!string.IsNullOrEmpty(subProjectPath))
                    {
                        return subProjectPath;
                    }
                }
            }

            return string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            // The designer code never assigns components, so this guard skips disposal.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UpgradeWizardPage
            // 
            this.Name = "UpgradeWizardPage";
            this.ResumeLayout(false);

        }
    }
}
