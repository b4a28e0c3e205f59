/*
 * Wraps an EnvDTE project item behind the wizard's item interfaces, passing name, saved state,
 * save and delete straight through to it. The file name list is read from the item once, on the
 * first use of Files or FileCount, and then kept, so later changes to the item's files are not
 * seen.
 */
using System.Collections.Generic;

namespace Telerik.Reporting.UpgradeWizard
{
    internal class EnvDTEProjectItem : IEnvDTEProjectItem, Telerik.Reporting.Vs.Common.IEnvDTEProjectItemBase
    {
        private readonly EnvDTE.ProjectItem projectItem;
        /// <summary>
        /// Null until Files is first read; after that it holds the cached list.
        /// </summary>
        private IList<string> files;

        public EnvDTEProjectItem(EnvDTE.ProjectItem projectItem)
        {
            this.projectItem = projectItem;
        }

        public IList<string> Files
        {
            get
            {
                if (this.files == null)
                {
                    this.files = new List<string>();

                    // The index is a short because get_FileNames takes one; file names count from 1.
                    for (short i = 1; i <= this.projectItem.FileCount; i++)
                    {
                        this.files.Add(this.projectItem.get_FileNames(i));
                    }
                }

                return this.files;
            }
        }

        public int FileCount
        {
            // Counts the cached list rather than asking the item, so it always agrees with Files.
            get { return Files.Count; }
        }

        public string Name
        {
            get { return this.projectItem.Name; }
        }

        public bool Saved
        {
            get { return this.projectItem.Saved; }
        }

        public void Save(string fileName)
        {
            this.projectItem.Save(fileName);
        }

        public void Delete()
        {
            this.projectItem.Delete();
        }
    }
}
