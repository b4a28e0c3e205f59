/*
 * Adapts a Visual Studio automation project so the upgrade engine can read its identity, save it
 * and enumerate the items it should upgrade. The explicit interface members forward straight to
 * the wrapped project object. Item discovery walks the project tree depth-first and lazily. It
 * turns each on-disk file into an engine item chosen by its extension, and each folder named bin
 * into a binary-references item. The shared upgrade context is handed unchanged to every item
 * created.
 */
using EnvDTE;
using ProjectItem = EnvDTE.ProjectItem;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telerik.Reporting.Vs.Common;
using Telerik.Reporting.UpgradeWizard.Engine;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;

namespace Telerik.Reporting.UpgradeWizard
{
    /// <summary>
    /// An adapter of the EnvDTE.Project object so that it can be processed by the generic engine.
    /// </summary>
    class EnvDTEProject : IUpgradableProject, IEnvDTEProject, IEnvDTEProjectItemBase
    {
        /// <summary>
        /// Every interface member reads from or writes through this object; it is never replaced
        /// after construction.
        /// </summary>
        readonly Project project;
        /// <summary>
        /// Passed as-is to each upgrade item built in GetItemsToUpgrade, and read by the version
        /// check.
        /// </summary>
        readonly UpgradeContext context;

        public EnvDTEProject(Project project, UpgradeContext context )
        {
            this.project = project;
            this.context = context;
        }

        #region IEnvDTEProject Members

        /// <summary>
        /// These members are explicit implementations, so callers reach them only through the
        /// interface types, not through an EnvDTEProject variable.
        /// </summary>
        string IEnvDTEProjectItemBase.Name
        {
            get { return this.project.Name; }
        }

        string IEnvDTEProject.FullName
        {
            get { return this.project.FullName; }
        }

        string IEnvDTEProject.UniqueName
        {
            get { return this.project.UniqueName; }
        }


        EnvDTE.Properties IEnvDTEProject.Properties
        {
            get { return this.project.Properties; }
        }

        EnvDTE.ProjectItems IEnvDTEProject.ProjectItems
        {
            get { return this.project.ProjectItems; }
        }

        string IEnvDTEProject.Kind
        {
            get { return this.project.Kind; }
        }

        bool IEnvDTEProjectItemBase.Saved
        {
            get { return this.project.Saved; }
        }

        void IEnvDTEProjectItemBase.Save(string fileName)
        {
            this.project.Save(fileName);
        }
        #endregion IEnvDTEProject Members

        /// <summary>
        /// Nothing is enumerated until the caller iterates; only then does the walk start at the
        /// top-level project items and query the COM collection.
        /// </summary>
        IEnumerable<IUpgradeItem> IUpgradableProject.GetItems()
        {
            foreach (var item in GetItemsToUpgrade(this.project.ProjectItems.Cast<ProjectItem>()))
            {
                yield return item;
            }
        }

        IEnumerable<IUpgradeItem> GetItemsToUpgrade( IEnumerable<ProjectItem> projectItems)
        {
            foreach (var projectItem in projectItems)
            {
                // A wrapper is built for every item, even folders and unmatched files; the
                // binary-references item below receives the raw item instead.
                var envDTEProjectItem = new EnvDTEProjectItem(projectItem);
                //this is the COM ID for a project sub item that it is on the disk
                if (projectItem.Kind == "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}")
                {
                    // Matching ignores case, so Web.CONFIG and web.config both yield a config
                    // item; files with any other extension or none yield nothing here but are
                    // still descended into below.
                    switch (Path.GetExtension(projectItem.Name).ToLowerInvariant())
                    {
                        case ".config":
                            yield return new Telerik.Reporting.UpgradeWizard.Engine.ConfigItem(
                                context,
                                envDTEProjectItem);
                            break;
                        case ".resx":
                            yield return new Telerik.Reporting.UpgradeWizard.Engine.ResourceItem(
                                context,
                                envDTEProjectItem);
                            break;
                        case ".aspx":
                        case ".ascx":
                        case ".master":
                        case ".cshtml":
                        case ".vbhtml":
                            yield return new Telerik.Reporting.UpgradeWizard.Engine.WebPageItem(
                                context,
                                envDTEProjectItem);
                            break;
                        case ".svc":
                            yield return new Telerik.Reporting.UpgradeWizard.Engine.ServiceItem(
                                context,
                                envDTEProjectItem);
                            break;
                        case ".js":
                            yield return new Telerik.Reporting.UpgradeWizard.Engine.FileItem(
                                context,
                                project,
                                envDTEProjectItem);
                            break;
                        case ".css":
                            yield return new Telerik.Reporting.UpgradeWizard.Engine.FileItem(
                                context,
                                project,
                                envDTEProjectItem);
                            break;
                        // An .html file yields two items, a file item followed by a web page item,
                        // so it is processed by both.
                        case ".html":
                            yield return new Telerik.Reporting.UpgradeWizard.Engine.FileItem(
                                context,
                                project,
                                envDTEProjectItem);
                            yield return new Telerik.Reporting.UpgradeWizard.Engine.WebPageItem(
                                context,
                                envDTEProjectItem);
                            break;
                    }
                }
                //this is the COM ID for a folder on the filesystem
                if (projectItem.Kind == "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}" && projectItem.Name.ToLower() == "bin")
                {
                    // Only a folder whose name is bin in any letter case matches, and it does so
                    // at any depth in the tree.
                    yield return new Telerik.Reporting.UpgradeWizard.Engine.BinaryReferencesItem(
                        context,
                        projectItem);
                }

                // Children are yielded after the parent's own items, giving depth-first order; a
                // null collection simply ends that branch.
                if (projectItem.ProjectItems != null)
                {

                    foreach (var item in GetItemsToUpgrade(projectItem.ProjectItems.Cast<ProjectItem>())){
                             yield return item; }

                }

            }
        }

        /// <summary>
        /// Returns true for major versions above 9 and false below 9; for major version 9 it
        /// decides by revision alone.
        /// </summary>
        bool CompatibleVersion()
        {
            var version = context.Version;
            if (version.Major < 9)
                return false;
            else if (version.Major > 9)
                return true;


            
            // For example 9.2.0.1105 is rejected and 9.0.0.1106 is accepted, since minor and build
            // are never consulted.
            if (version.Revision <= 1105)
                return false;

            return true;
        }
    }
}
