/*
 * Decides whether an EnvDTE project refers to product assemblies older than the newest installed
 * supported product. IsUpgradeRequired picks a check by the project's kind: one kind recurses into
 * its sub-projects, three kinds test references through VerifyReferences, and one kind walks its
 * item tree looking at config files and a bin folder. Every path ends in IsOldProductAssemblyName,
 * which compares a name against the product list built once by the constructor. GetLatestVersion
 * reports the highest installed product version.
 */
using System;
using System.Reflection;
using Telerik.Reporting.Vs.Common;
using Telerik.Reporting.UpgradeWizard.Engine;

namespace Telerik.Reporting.UpgradeWizard
{
    class ProjectAnalyzer
    {
        /// <summary>
        /// Built once in the constructor; both GetLatestVersion and IsOldProductAssemblyName
        /// iterate it.
        /// </summary>
        private ProductListEx supportedProducts;

        public ProjectAnalyzer()
        {
            this.LoadSupportedProducts();
        }

        public Version GetLatestVersion()
        {
            // Stays null when no product is installed, which is what the caller then receives.
            Version latestVersion = null;

            foreach (Product product in this.supportedProducts)
            {
                if (!product.IsInstalled)
                {
                    continue;
                }

                Version productVersion = product.Version;

                // Keeps the highest version seen; e.g. installed products at 1.5, then 2.0, then
                // 1.8 leave 2.0.
                if (null == latestVersion || latestVersion < productVersion)
                {
                    latestVersion = productVersion;
                }
            }

            return latestVersion;
        }

        public bool IsUpgradeRequired(EnvDTE.Project project)
        {
            // Kinds not listed fall through to false, so any other project kind never asks for an
            // upgrade.
            switch (project.Kind)
            {
                case "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}":
                    {
                        // Items of this kind may hold sub-projects, which are judged by calling
                        // IsUpgradeRequired again on each.
                        return this.VerifyProjectFolder(project);
                    }
                case "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}":
                case "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}":
                case "{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}":
                    {
                        // The result is negated, so an upgrade is required exactly when
                        // VerifyReferences returns false for the IsOldProductAssemblyName
                        // predicate.
                        return !project.VerifyReferences(this.IsOldProductAssemblyName);
                    }
                case "{E24C65DC-7377-472b-9ABA-BC803B73C61A}":
                    {
                        // Judged from files in the project (config files and assemblies in a bin
                        // folder) instead of through VerifyReferences.
                        return this.VerifyWebSite(project);
                    }
            }

            return false;
        }

        private void LoadSupportedProducts()
        {
            this.supportedProducts = new ProductListEx();
        }

        private bool VerifyProjectFolder(EnvDTE.Project project)
        {
            // A project without items needs no upgrade.
            if (project.ProjectItems == null)
            {
                return false;
            }

            foreach (EnvDTE.ProjectItem projectItem in project.ProjectItems)
            {
                // Items whose SubProject is null are skipped; the first sub-project needing an
                // upgrade ends the search.
                EnvDTE.Project dteProject = projectItem.SubProject;

                if (dteProject != null && this.IsUpgradeRequired(dteProject))
                {
                    return true;
                }
            }

            return false;
        }

        private bool VerifyWebSite(EnvDTE.Project project)
        {
            if (project.ProjectItems == null)
            {
                return false;
            }

            foreach (EnvDTE.ProjectItem projectItem in project.ProjectItems)
            {
                if (this.VerifyWebSiteItem(projectItem))
                {
                    return true;
                }
            }

            return false;
        }

        private bool VerifyWebSiteItem(EnvDTE.ProjectItem projectItem)
        {
            // Only a .config file or a folder named bin is inspected directly; any other item,
            // including one of these kinds whose name does not match, falls through to a search of
            // its children.
            switch(projectItem.Kind)
            {
                case "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}" :
                    {
                        if (projectItem.Name.EndsWith(".config", StringComparison.OrdinalIgnoreCase))
                        {
                            return this.VerifyConfigFile(projectItem);
                        }
                    } break;
                case "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}" :
                    {
                        // A bin folder is judged from its assemblies alone; its children are not
                        // walked.
                        if (projectItem.Name.Equals("bin", StringComparison.OrdinalIgnoreCase))
                        {
                            return this.VerifyBinaryFolder(projectItem);
                        }
                    } break;
            }

            if (projectItem.ProjectItems == null)
            {
                return false;
            }

            foreach (EnvDTE.ProjectItem childItem in projectItem.ProjectItems)
            {
                if (this.VerifyWebSiteItem(childItem))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Answers true for a name that needs no upgrade: an unversioned name, one not belonging to
        /// a supported product, or one that no installed product is newer than.
        /// </summary>
        private bool IsOldProductAssemblyName(AssemblyName assemblyName)
        {
            // Unversioned names and names of assemblies not in the product list never trigger an
            // upgrade.
            if (null == assemblyName.Version 
                || !this.supportedProducts.ContainsAssembly(assemblyName))
            {
                return true;
            }

            foreach (Product product in this.supportedProducts)
            {
                Version productVersion = product.Version;

                // A name is current only if no installed product is newer; e.g. with 2.0
                // installed, a 1.5 reference returns false and a 2.0 one true.
                if (product.IsInstalled
                    && productVersion > assemblyName.Version)
                {
                    return false;
                }
            }

            return true;
        }

        private bool VerifyConfigFile(EnvDTE.ProjectItem projectItem)
        {
            // The config file is parsed from the item's file path, and each assembly it references
            // is checked in turn.
            ConfigFile configFile = new ConfigFile(projectItem.get_FileNames(0));

            foreach (ConfigReference configReference in configFile.ConfigReferences)
            {
                // Entries with no assembly string are skipped; the first one naming an out-of-date
                // product assembly means an upgrade is required.
                if (!string.IsNullOrEmpty(configReference.Assembly))
                {
                    AssemblyName assemblyName = new AssemblyName(configReference.Assembly);
                    if (!this.IsOldProductAssemblyName(assemblyName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool VerifyBinaryFolder(EnvDTE.ProjectItem projectItem)
        {
            // Assembly names found in the folder are checked the same way as config references,
            // stopping at the first out-of-date one.
            BinaryFolder binaryFolder = new BinaryFolder(projectItem.get_FileNames(0));

            foreach (AssemblyName assemblyName in binaryFolder.AssemblyNames)
            {
                if (!this.IsOldProductAssemblyName(assemblyName))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
