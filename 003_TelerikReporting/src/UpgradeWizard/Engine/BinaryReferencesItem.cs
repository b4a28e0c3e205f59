/*
 * Represents a project's binary folder as an upgrade item. The folder path comes from the first
 * file of the DTE project item. Analysis loads the assembly names found there and reports whether
 * one of them is a versioned product assembly. Upgrade replaces those names with the ones the
 * version mapping gives and saves the folder. The BinaryFolder loaded during analysis is kept in a
 * field and reused by upgrade, so analysis must run first, and restore hands the whole directory
 * to the backup service.
 */
using System.IO;
using System.Reflection;
using EnvDTE;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    internal class BinaryReferencesItem : UpgradeItem
    {
        private EnvDTE.ProjectItem projectItem;
        private BinaryFolder binaryFolder;

        public BinaryReferencesItem(UpgradeContext context, EnvDTE.ProjectItem projectItem)
            : base(context)
        {
            this.projectItem = projectItem;

            this.FileType = Engine.FileType.BinFolder;
            this.ItemName = "Binary References";

            // Only restore is turned on; backup stays off as set by the base constructor.
            this.IsForRestore = true;

            // With no files, FilePath stays null, and AnalyzeInternal then returns false because
            // Directory.Exists returns false for null.
            short fileCount = this.projectItem.FileCount;
            if (fileCount > 0)
            {
                string fileName = projectItem.get_FileNames(0);
                if (!string.IsNullOrEmpty(fileName))
                {
                    // Normalized to an absolute path, which is what Directory.Exists, BinaryFolder
                    // and the backup service receive.
                    this.FilePath = Path.GetFullPath(fileName);
                }
            }
        }

        protected override void RestoreInternal()
        {
            // Restore in the base class has already returned when no backup service is registered,
            // so this lookup normally succeeds.
            IBackupService backupService = (IBackupService)Context.GetService(typeof(IBackupService));
            if (backupService != null)
            {
                backupService.RestoreDirectory(this.FilePath);
            }
        }

        protected override bool AnalyzeInternal()
        {
            if (!Directory.Exists(this.FilePath))
            {
                return false;
            }

            // The loaded folder is kept so that UpgradeInternal edits the same list of names and
            // saves it.
            this.binaryFolder = new BinaryFolder(FilePath);

            foreach (AssemblyName assemblyName in this.binaryFolder.AssemblyNames)
            {
                if (null != assemblyName.Version)
                {
                    if (Products.ContainsAssembly(assemblyName))
                    {
                        // The first versioned product assembly decides the item's version.
                        this.Version = assemblyName.Version;

                        return true;
                    }
                }
            }

            return false;
        }

        protected override void UpgradeInternal()
        {
            // Null when analysis did not run or the directory was missing, and then upgrade does
            // nothing.
            if (this.binaryFolder != null)
            {
                Mapping mapping = GetMapping();
                if (mapping != null)
                {
                    // A copy is enumerated because the loop removes and adds names on the live
                    // list.
                    AssemblyNames clonedAssemblyNames = new AssemblyNames(this.binaryFolder.AssemblyNames);
                    foreach (AssemblyName assemblyName in clonedAssemblyNames)
                    {
                        if (null != assemblyName.Version)
                        {
                            if (Products.ContainsAssembly(assemblyName))
                            {
                                // Removed even when the mapping yields no replacement, so an
                                // unmapped product assembly drops out of the folder list.
                                this.binaryFolder.AssemblyNames.Remove(assemblyName);

                                Assemblies resolvedAssemblies = mapping.ResolveAssembly(assemblyName);
                                if (resolvedAssemblies != null && resolvedAssemblies.Count > 0)
                                {
                                    foreach (AssemblyName resolvedAssemblyName in resolvedAssemblies)
                                    {
                                        // Skips a name already present, for example when two old
                                        // assemblies resolve to the same new one.
                                        if (!this.binaryFolder.AssemblyNames.Contains(resolvedAssemblyName))
                                        {
                                            this.binaryFolder.AssemblyNames.Add(resolvedAssemblyName);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Saved once after all replacements, and only when a mapping was found.
                    this.binaryFolder.Save();
                }
            }
        }
    }
}
