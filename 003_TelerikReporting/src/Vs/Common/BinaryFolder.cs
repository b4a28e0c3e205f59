/*
 * Mirrors a folder of DLL files as a set of assembly identities that callers can edit and then
 * write back. The constructor reads the identity of every DLL in the folder. Save deletes files
 * whose identity is no longer in the set and copies in files for added entries that carry a code
 * base.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Telerik.Reporting.Vs.Common
{
    internal class BinaryFolder
    {
        private string filePath;
        private AssemblyNames assemblyNames;

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
        }

        public AssemblyNames AssemblyNames
        {
            get
            {
                return this.assemblyNames;
            }
        }

        /// <summary>
        /// AssemblyName.GetAssemblyName throws for a DLL that is not a managed assembly, so such a
        /// file makes construction fail.
        /// </summary>
        public BinaryFolder(string filePath)
        {
            this.filePath = filePath;
            this.assemblyNames = new AssemblyNames();
            string[] files = Directory.GetFiles(this.filePath, "*.dll");
            foreach (string file in files)
            {
                AssemblyName assemblyName = AssemblyName.GetAssemblyName(file);
                this.assemblyNames.Add(assemblyName);
            }
        }

        /// <summary>
        /// Deleting runs before copying, so a file is judged against the edited set before any new
        /// file lands in the folder.
        /// </summary>
        public void Save()
        {
            string[] existingFilePaths = Directory.GetFiles(this.filePath, "*.dll");
            foreach (string existingFilePath in existingFilePaths)
            {
                AssemblyName name = AssemblyName.GetAssemblyName(existingFilePath);
                if (!this.assemblyNames.Contains(name))
                {
                    File.Delete(existingFilePath);
                }
            }

            foreach (AssemblyName item in this.assemblyNames)
            {
                // Only entries with a code base can be copied; an entry without one is kept in the
                // set but has no source file.
                if (!string.IsNullOrEmpty(item.CodeBase))
                {
                    System.Uri uri = new Uri(item.CodeBase);
                    string sourceFileName = uri.LocalPath;
                    string fileName = Path.GetFileName(sourceFileName);
                    string destinationFileName = Path.Combine(this.filePath, fileName);
                    // The check goes by file name only, so an existing file with the same name is
                    // never replaced, even if it holds another version.
                    if (!File.Exists(destinationFileName))
                    {
                        File.Copy(sourceFileName, destinationFileName);
                    }
                }
            }
        }
    }
}
