using System.IO;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// The root item: the solution file, with one project item for each project that needs an
    /// upgrade; projects in solution folders are walked through.
    /// </summary>
    internal class SolutionItem : UpgradeItemContainer
    {
        private const string SolutionFolderKind = "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}";

        public SolutionItem(UpgradeContext context, EnvDTE.Solution solution)
            : base(context)
        {
            this.FileType = Engine.FileType.Solution;
            this.FileName = solution.FullName;
            this.ItemName = Path.GetFileNameWithoutExtension(solution.FullName);
            this.IsForBackup = true;
            this.IsForRestore = true;
            foreach (EnvDTE.Project project in solution.Projects)
            {
                this.AddProject(project);
            }
        }

        private void AddProject(EnvDTE.Project project)
        {
            if (project.Kind != SolutionFolderKind)
            {
                this.Items.Add(new ProjectItem(this.Context, new EnvDTEProject(project, this.Context)));
                return;
            }
            foreach (EnvDTE.ProjectItem item in project.ProjectItems)
            {
                if (item.SubProject != null)
                {
                    this.AddProject(item.SubProject);
                }
            }
        }

        /// <summary>Keeps the projects that need an upgrade.</summary>
        protected override bool AnalyzeInternal()
        {
            this.Items.RemoveAll(item => !item.IsForUpgrade);
            return this.Items.Count > 0;
        }

        /// <summary>
        /// The backup folder stands for the solution's folder; the projects below it follow.
        /// </summary>
        protected override void BackupInternal()
        {
            var backupService = (IBackupService)this.Context.GetService(typeof(IBackupService));
            backupService.AddMapping(Path.GetDirectoryName(this.FileName), this.Context.BackupPath);
            backupService.BackupFile(this.FileName);
        }

        protected override void RestoreInternal()
        {
            ((IBackupService)this.Context.GetService(typeof(IBackupService))).RestoreFile(this.FileName);
        }
    }
}
