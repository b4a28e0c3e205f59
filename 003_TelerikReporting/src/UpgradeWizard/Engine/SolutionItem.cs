using System.IO;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.Vs.Common.Helpers;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// The root item: the solution file, with one project item for each project that needs an
    /// upgrade; projects in solution folders are walked through.
    /// </summary>
    internal class SolutionItem : UpgradeItemContainer
    {
        public SolutionItem(UpgradeContext context, EnvDTE.Solution solution)
            : base(context)
        {
            this.FileType = Engine.FileType.Solution;
            this.FileName = solution.FullName;
            this.FilePath = solution.FullName;
            this.ItemName = Path.GetFileNameWithoutExtension(solution.FullName);
            this.IsForBackup = true;
            this.IsForRestore = true;
            foreach (EnvDTE.Project project in ReportingProjectSearchersFactory.GetProjects(solution))
            {
                this.Items.Add(new ProjectItem(this.Context, new EnvDTEProject(project, this.Context)));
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
