/*
 * Adds items to a Visual Studio project through the EnvDTE automation model and finds items by
 * file name. AddFromTemplate builds a template path from the registry install directory of the
 * running host version, a version-dependent templates folder, the project's language and a
 * relative template path. It then adds the item and looks it up again by name. AddFromFile adds an
 * existing file among the given sibling items and looks it up the same way, through
 * GetProjectItem, which searches only the collection's direct items.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;

using EnvDTE;
using EnvDTE80;

using Microsoft.Win32;

namespace Telerik.Reporting.Vs.Common
{
    static class ProjectItemsManager
    {
        /// <summary>
        /// Returns the added item, or throws when the name lacks an extension, the template file is
        /// missing or the item is not found after adding; each failure is traced and then rethrown.
        /// </summary>
        public static ProjectItem AddFromTemplate(Project project, string cachedTemplatePath, string itemName)
        {
            try
            {
                // the extension is required in itemName
                if (String.IsNullOrEmpty(Path.GetExtension(itemName)))
                    throw new ArgumentException(String.Format("Extension is required for the name of the new project: {0}", itemName));


                var languageHelper = new LanguageHelper(project.Kind);

                var programLanguage = languageHelper.Language;
                var hostVersionNumber = project.DTE.Version;

                // An empty string comes back when the registry key or value is absent, so the
                // template path then falls back to one relative to the current directory.
                var vsInstallationDir = ResolveVSInstallationDirectory(hostVersionNumber);                

                // For host version "15.0" this yields <install
                // dir>\ItemTemplates\<language>\<cachedTemplatePath>; other versions use
                // ItemTemplatesCache. An absolute cachedTemplatePath makes Path.Combine drop the
                // earlier segments.
                var templatePath = Path.Combine(
                       vsInstallationDir,
                       GetItemTemplatesDir(hostVersionNumber),
                       programLanguage.ToString(),
                       cachedTemplatePath);


                Trace.TraceInformation("Adding item {0} to project {1} with templatePath {2}", itemName, project.Name, templatePath);

                if (!File.Exists(templatePath))
                    throw new FileNotFoundException(String.Format("Cannot resolve the item template {0}", templatePath));

                project.ProjectItems.AddFromTemplate(templatePath, itemName);
                // The lookup checks only the project's top-level items, so an item placed in a
                // subfolder is not found and leads to the exception below.
                var projectItem = GetProjectItem(project.ProjectItems, itemName);

                if (projectItem == null)
                    throw new InvalidOperationException(
                        String.Format("Cannot add the item {0} to project {1}. Please try again or add it manually",
                        itemName, 
                        project.Name));

                Trace.TraceInformation("Added item {0}", projectItem.Name);


                return projectItem;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Only the exact string "15.0" maps to ItemTemplates; "14.0", for example, gets
        /// ItemTemplatesCache.
        /// </summary>
        static string GetItemTemplatesDir(string hostVersionNumber)
        {
            switch (hostVersionNumber)
            {
                case "15.0":
                    return "ItemTemplates";
                default:
                    return "ItemTemplatesCache";
            }
        }


        /// <summary>
        /// Reports problems by tracing and returning null instead of throwing; a missing extension
        /// is only logged and the add still goes ahead.
        /// </summary>
        public static ProjectItem AddFromFile(ProjectItems siblings, string itemPath)
        {
            if (!itemPath.Contains("."))
                Trace.TraceError("Extension is required for the new project item name.");

            Trace.TraceInformation(itemPath);

            if (!File.Exists(itemPath))
            {
                Trace.TraceError("Can't resolve the item: {0}", itemPath);
                return null;
            }

            siblings.AddFromFile(itemPath);

            var fileName = Path.GetFileName(itemPath);
            var projectItem = GetProjectItem(siblings, fileName);

            if (projectItem == null)
            {
                Trace.TraceError("Cannot add '{0}'. Please add manually and try again.", fileName);
            }
            else
            {
                Trace.TraceInformation("Added {0}", fileName);
            }


            return projectItem;
        }

        /// <summary>
        /// Returns null when no direct item matches; the lookup's boolean only feeds the trace
        /// message.
        /// </summary>
        public static ProjectItem GetProjectItem(ProjectItems projectItems, string fileName)
        {
            ProjectItem projectItem = null;
            bool exists = TryGetProjectItem(projectItems, fileName, out projectItem);

            Trace.TraceInformation("Project item '{0}' exists: {1}", fileName, exists);

            return projectItem;
        }

        static string ResolveVSInstallationDirectory(string dteVersion)
        {
            var keyName = String.Format(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\VisualStudio\{0}\Setup\VS", dteVersion);

            Trace.TraceInformation("Registry key for EnvironmentDirectory: {0}", dteVersion);

            // Registry.GetValue returns null for a missing key and the default for a missing
            // value; both end up as an empty string.
            return (string)Registry.GetValue(keyName, "EnvironmentDirectory", string.Empty) ?? string.Empty;
        }


        /// <summary>
        /// Returns false with a null item when the collection is empty or nothing matches; only the
        /// first match is returned.
        /// </summary>
        public static bool TryGetProjectItem(ProjectItems projectItems, string fileName, out ProjectItem projectItem)
        {
            foreach (ProjectItem item in projectItems)
            {
                // if the fileName is not specified, we will try to find first report in our project
                if (string.IsNullOrEmpty(fileName))
                {
                    projectItem = item;
                    return true;
                }

                // EnvDTE file indexes start at 1, so the loop runs through FileCount inclusive; an
                // item may own several files.
                for (short iFile = 1; iFile <= item.FileCount; ++iFile)
                {
                    string name = Path.GetFileName(item.get_FileNames(iFile));

                    // compare networkreport name with report name in the report binding
                    if (String.Compare(name, fileName, true) == 0)
                    {
                        projectItem = item;
                        return true;
                    }
                }
            }

            projectItem = null;
            return false;
        }

        /// <summary>
        /// Depth-first: each item's own files are checked before its nested items, and the first
        /// match anywhere wins. There is no empty-name shortcut here.
        /// </summary>
        static bool TryGetProjectItemRecursive(ProjectItems projectItems, string fileName, out ProjectItem projectItem)
        {
            foreach (ProjectItem item in projectItems)
            {
                for (short iFile = 1; iFile <= item.FileCount; ++iFile)
                {
                    string name = Path.GetFileName(item.get_FileNames(iFile));

                    // compare networkreport name with report name in the report binding
                    if (String.Compare(name, fileName, true) == 0)
                    {
                        projectItem = item;
                        return true;
                    }
                }

                if (TryGetProjectItemRecursive(item.ProjectItems, fileName, out projectItem))
                    return true;
            }

            projectItem = null;
            return false;
        }



    }
}
