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

        public ProjectItem(UpgradeContext context, IUpgradableProject project)
            : base(context)
        {
            this.project = project;
            this.ItemName = project.Name;
            this.FileName = project.FullName;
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

        private string Folder
        {
            get { return Directory.Exists(this.FileName) ? this.FileName : Path.GetDirectoryName(this.FileName); }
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
        /// The backup folder holds a project outside the solution's folder under the project's
        /// name.
        /// </summary>
        protected override void BackupInternal()
        {
            var backupService = (IBackupService)this.Context.GetService(typeof(IBackupService));
            backupService.AddMapping(this.Folder, Path.Combine(this.Context.BackupPath, this.ItemName));
            backupService.BackupDirectory(this.Folder);
        }

        protected override void RestoreInternal()
        {
            ((IBackupService)this.Context.GetService(typeof(IBackupService))).RestoreDirectory(this.Folder);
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
