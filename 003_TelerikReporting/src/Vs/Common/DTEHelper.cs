/*
 * Static helpers that change Visual Studio projects through the EnvDTE automation model.
 * FindOrAddDirectory and FindOrAddFile both rely on FindRecursive, which walks the project item
 * tree and matches each item's FullPath property. AddItemRelative and AddItemAsResource chain
 * these steps: they ensure a folder exists, copy the source file into it with CopyFile, register
 * the copy and set its build properties. EnsureFileIsWritable checks a file out of source control
 * before testing whether the file can be opened for writing. The host version is read once from
 * the DTE service and cached in a static field shared by all callers.
 */
using System;
using System.IO;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using EnvDTE;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using VsWebSite;
using System.Diagnostics.CodeAnalysis;

namespace Telerik.Reporting.Vs.Common
{
	internal static class DTEHelper
	{
		public const string ResourcesFolder = "Resources";
		private static string dteVersion;

		public static string GetHostVersion(IServiceProvider serviceProvider)
		{			
            // Only a null or whitespace cache triggers a lookup, so once a version is stored every
            // later call returns it without asking the service provider. Without a DTE service the
            // call returns whatever the field holds, which is null at first.
            if (String.IsNullOrWhiteSpace(dteVersion))
            {
                DTE dte = (DTE)serviceProvider.GetService(typeof(DTE));
                if (dte != null)
                {
                    dteVersion = dte.Version;
                }
            }
            return dteVersion;
		}

		public static bool EnsureFileIsWritable(DTE dte, string path)
		{
			if (dte != null)
			{
				SourceControl sourceControl = dte.SourceControl;
				// Items outside source control skip the checkout and go straight to the lock test.
				if (sourceControl != null && sourceControl.IsItemUnderSCC(path))
				{
					if (!sourceControl.IsItemCheckedOut(path))
					{
						sourceControl.CheckOutItem(path);
						// The checkout state is read again after CheckOutItem; if the file is
						// still not checked out, it is reported as not writable.
						if (!sourceControl.IsItemCheckedOut(path))
						{
							return false;
						}
					}
				}
			}

			// This line is also reached when dte is null or has no source control; the result is
			// true only if the file opens for read and write.
			return !IsFileLocked(path);
		}

		public static EnvDTE.ProjectItem FindOrAddDirectory(DTEProject project, string dirName)
		{
			string dirPath = Path.Combine(project.BasePath, dirName);

            // FindRecursive compares full paths by exact string equality, so the appended
            // separator is part of the value that must match. For example, base "C:\App" and
            // "Resources" give "C:\App\Resources\".
            if (!dirPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                dirPath = dirPath + Path.DirectorySeparatorChar;
            
            EnvDTE.ProjectItem item = FindRecursive(project.ProjectItems, dirPath);
			if (item == null)
			{
				// The directory can exist on disk without being part of the project, so it is
				// created only when missing, before AddFolder registers it.
				if (!Directory.Exists(dirPath))
				{
					Directory.CreateDirectory(dirPath);
				}

				item = project.ProjectItems.AddFolder(dirName, EnvDTE.Constants.vsProjectItemKindPhysicalFolder);
			}

			return item;
		}

		public static EnvDTE.ProjectItem FindOrAddFile(ProjectItems items, string filePath)
		{
			EnvDTE.ProjectItem projectItem = FindRecursive(items, filePath);
			if (projectItem == null)
			{
                try
                {
                    // Any failure while adding is traced and turned into a null return.
                    projectItem = items.AddFromFile(filePath);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message + " " + e.StackTrace);
                    return null;
                }
			}
			return projectItem;
		}

		public static EnvDTE.ProjectItem FindRecursive(ProjectItems items, string fullPath)
		{
			EnvDTE.ProjectItem found = null;

			// The search is depth-first: each item is compared, then its children are searched
			// before the next sibling. The first match stops the loop.
			foreach (EnvDTE.ProjectItem item in items)
			{
				if (GetFullPath(item) == fullPath)
				{
					found = item;
				}
				else
				{
					found = FindRecursive(item.ProjectItems, fullPath);
				}

				if (found != null)
					break;
			}

			return found;
		}
        
		public static string GetFullPath(EnvDTE.ProjectItem item)
		{
		    return item.Properties.Item("FullPath").Value as string;
		}

		public static EnvDTE.ProjectItem Find(ProjectItems items, string name)
		{
			foreach (EnvDTE.ProjectItem item in items)
			{
				// string.Compare with no options does a culture-sensitive, case-sensitive match on
				// the item name, and only at this level.
				if (string.Compare(item.Name, name) == 0)
				{
					return item;
				}
			}
			return null;
		}

		public static void RemoveProjectItem(Project project, string fullPath)
		{
			ProjectItems items = project.ProjectItems;
			EnvDTE.ProjectItem item = FindRecursive(items, fullPath);
			if (item != null)
			{
				item.Remove();
			}
		}

		public static void AddItemRelative(DTEProject project, string filePath, string dir)
		{
			EnvDTE.ProjectItem folder = FindOrAddDirectory(project, dir);

			string targetDir = GetFullPath(folder);
			// If the user declines replacement in CopyFile, the existing file stays and is still
			// registered and given the properties below.
			CopyFile(targetDir, filePath);

			string targetPath = Path.Combine(targetDir, Path.GetFileName(filePath));
			EnvDTE.ProjectItem item = FindOrAddFile(folder.ProjectItems, targetPath);
			item.SetPropertyValue("CopyToOutputDirectory", 1u);
			item.SetPropertyValue("BuildAction", (uint)VSLangProj.prjBuildAction.prjBuildActionContent);
		}

		public static void AddItemAsResource(DTEProject project, string filePath)
		{
			// Same flow as AddItemRelative, but always into the Resources folder, with the
			// embedded-resource build action and no copy-to-output setting.
			EnvDTE.ProjectItem folder = FindOrAddDirectory(project, ResourcesFolder);

			string targetDir = GetFullPath(folder);
			CopyFile(targetDir, filePath);

			string targetPath = Path.Combine(targetDir, Path.GetFileName(filePath));
			EnvDTE.ProjectItem item = FindOrAddFile(folder.ProjectItems, targetPath);
			item.SetPropertyValue("BuildAction", (uint)VSLangProj.prjBuildAction.prjBuildActionEmbeddedResource);
		}

        /// <summary>
        /// Checks if the input <paramref name="project"/> has an <paramref name="extenderName"/>.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="extenderName"></param>
        /// <returns></returns>
        /// <remarks>
        /// Particularly, this method can be used to determine whether the project is an Office project added via "Add Office Development Support".
        /// </remarks>
        public static bool HasExtender(this Project project, string extenderName)
		{
			// Any exception is swallowed and reported as false, including one from a cast when
			// ExtenderNames is not an object array. Names are matched through ToString with exact,
			// case-sensitive equality.
			try
			{
				object[] extenderNames = (object[])project.ExtenderNames;
				return extenderNames.Length > 0 && extenderNames.Any(extenderNameObject => extenderNameObject.ToString() == extenderName);
			}
			catch
			{
			}

			return false;
		}

		private static bool IsFileLocked(string filePath)
		{
			FileStream stream = null;
			try
			{
				// OpenOrCreate creates a missing path as an empty file, which is then reported as
				// not locked.
				stream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			}
			catch (IOException)
			{
				// the file is unavailable because it is:
				// still being written to
				// or being processed by another thread
				return true;
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}

			//file is not locked
			return false;
		}

		private static void CopyFile(string targetDir, string filePath)
		{
			string fileName = Path.GetFileName(filePath);
			string targetPath = Path.Combine(targetDir, fileName);

            // An existing target triggers a Yes/No prompt. Only Yes overwrites; No leaves the
            // target untouched without raising an error.
            if (File.Exists(targetPath))
			{
				string message = string.Format("The folder {0} already contains a file named {1}. Would you like to replace the existing file?", targetDir, fileName);
				if (DialogResult.Yes == MessageBox.Show(message, "Confirm File Replace", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1))
				{
					File.Copy(filePath, targetPath, true);
				}
			}
			else
			{
				File.Copy(filePath, targetPath, true);
			}
		}
	}
}
