using System;
using System.IO;
using System.Linq;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// A project: the references of its project file, and its items that need an upgrade. A web
    /// site has no project file; its folder is the project.
    /// </summary>
    internal class ProjectItem : UpgradeItemContainer, IProject
    {
        private readonly IUpgradableProject project;
        private ProjectFile projectFile;
        private bool backedUp;

        public ProjectItem(UpgradeContext context, IUpgradableProject project)
            : base(context)
        {
            this.project = project;
            this.ItemName = project.Name;
            this.FileName = project.FullName;
            // A web site's name is its folder, ending with a separator as Visual Studio writes it.
            this.FilePath = Directory.Exists(this.FileName) ? this.FileName.TrimEnd(Path.DirectorySeparatorChar) : Path.GetDirectoryName(this.FileName);
            this.FileType = GetFileType(project.Kind);
            this.IsForBackup = true;
            this.IsForRestore = true;
        }

        public Version TargetFrameworkVersion
        {
            get
            {
                try
                {
                    TargetFrameworkMoniker moniker;
                    if (TargetFrameworkMoniker.TryParse(this.project.Properties.Item("TargetFrameworkMoniker").Value.ToString(), out moniker))
                    {
                        return new Version(moniker.Version);
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }
        }

        /// <summary>
        /// A project whose target framework is unknown, or lower than the product needs, may not
        /// be checked without asking.
        /// </summary>
        public static bool CanBeCheckedForUpgrade(IProject project, Version minimumFrameworkVersion)
        {
            return minimumFrameworkVersion == null
                || (project.TargetFrameworkVersion != null && project.TargetFrameworkVersion >= minimumFrameworkVersion);
        }

        protected override bool AnalyzeInternal()
        {
            if (File.Exists(this.FileName))
            {
                this.projectFile = new ProjectFile(this.FileName);
                this.TakeProductVersion(this.projectFile.AssemblyReferences.Select(reference => reference.Include));
            }
            foreach (IUpgradeItem item in this.project.GetItems())
            {
                if (item.IsForUpgrade)
                {
                    this.Items.Add(item);
                    this.Version = this.Version ?? item.Version;
                }
            }
            return this.Version != null || this.Items.Count > 0;
        }

        protected override void UpgradeInternal()
        {
            Mapping mapping = this.GetMapping();
            if (this.projectFile == null || mapping == null)
            {
                return;
            }
            this.ReplaceProductAssemblies(this.projectFile.AssemblyReferences, r => r.Include, (r, newName) => new AssemblyReference(r)
            {
                Include = newName.FullName,
                HintPath = string.IsNullOrEmpty(newName.CodeBase) ? r.HintPath : new Uri(newName.CodeBase).LocalPath,
            }, mapping);
            this.projectFile.Save();
        }

        /// <summary>
        /// The backup folder stands for the solution's folder, so a project below it keeps its
        /// place there; a project outside it is kept under the project's name.
        /// </summary>
        protected override void BackupInternal()
        {
            var backupService = (IBackupService)this.Context.GetService(typeof(IBackupService));
            string solutionFolder = Path.GetDirectoryName(this.Context.Solution.FileName) + Path.DirectorySeparatorChar;
            if (!(this.FilePath + Path.DirectorySeparatorChar).StartsWith(solutionFolder, StringComparison.OrdinalIgnoreCase))
            {
                backupService.AddMapping(this.FilePath, Path.Combine(this.Context.BackupPath, this.ItemName));
            }
            backupService.BackupDirectory(this.FilePath);
            this.backedUp = true;
        }

        /// <summary>
        /// A project whose backup did not finish has nothing to be restored from: neither it nor
        /// its items are restored.
        /// </summary>
        public override bool Restore()
        {
            return !this.backedUp || base.Restore();
        }

        protected override void RestoreInternal()
        {
            ((IBackupService)this.Context.GetService(typeof(IBackupService))).RestoreDirectory(this.FilePath);
        }

        private static FileType GetFileType(string kind)
        {
            switch (kind.ToUpperInvariant())
            {
                case "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}":
                    return FileType.CSProject;
                case "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}":
                    return FileType.VBProject;
                case "{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}":
                    return FileType.JSProject;
                case "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}":
                    return FileType.VCProject;
                case "{E24C65DC-7377-472B-9ABA-BC803B73C61A}":
                    return FileType.WebSite;
                default:
                    return FileType.Unknown;
            }
        }
    }
}
