/*
 * Reads the assembly and project references of an MSBuild project file and writes them back. Each
 * load registers the root element's namespace under the prefix "prj" before the two reference
 * collections read or write the document. Saving reloads the file from its last known path, lets
 * the collections write into that fresh document and saves it to the target path.
 */
using System.Xml;

namespace Telerik.Reporting.Vs.Common
{
    class ProjectFile
    {
        private readonly AssemblyReferences assemblyReferences;
        private readonly ProjectReferences projectReferences;
        private string fileName;

        public string FileName
        {
            get { return this.fileName; }
        }

        public AssemblyReferences AssemblyReferences
        {
            get { return this.assemblyReferences; }
        }

        public ProjectReferences ProjectReferences
        {
            get { return this.projectReferences; }
        }

        public ProjectFile(string fileName)
        {
            this.fileName = fileName;

            var document = new XmlDocument();
            // With no resolver, external resources such as a referenced DTD are not fetched while
            // loading.
            document.XmlResolver = null;
            // Load throws if the file is missing or is not well-formed XML, so a constructed
            // ProjectFile always reflects a parsed file.
            document.Load(this.fileName);

            var manager = new XmlNamespaceManager(document.NameTable);

            // ReSharper disable once AssignNullToNotNullAttribute
            if(document.DocumentElement != null)
            {
                manager.AddNamespace("prj", document.DocumentElement.NamespaceURI);
            }

            this.assemblyReferences = new AssemblyReferences();
            this.projectReferences = new ProjectReferences();

            ReadReferences(document, manager);
        }

        public void Save()
        {
            SaveAs(this.fileName);
        }

        /// <summary>
        /// Content other than the references comes from the file currently at the old path, not
        /// from the state read at construction, so edits made to that file in between are kept.
        /// </summary>
        public void SaveAs(string fileName)
        {
            var document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(this.fileName);

            var manager = new XmlNamespaceManager(document.NameTable);

            // ReSharper disable once AssignNullToNotNullAttribute
            if(document.DocumentElement != null)
            {
                manager.AddNamespace("prj", document.DocumentElement.NamespaceURI);
            }

            WriteReferences(document, manager);

            document.Save(fileName);
            // After saving, later calls to Save write to the new path.
            this.fileName = fileName;
        }
        
        /// <summary>
        /// Assembly references are read first, then project references; writing keeps the same
        /// order.
        /// </summary>
        private void ReadReferences(XmlDocument document, XmlNamespaceManager manager)
        {
            this.assemblyReferences.ReadReferences(manager, document);
            this.projectReferences.ReadReferences(manager, document);
        }

        private void WriteReferences(XmlDocument document, XmlNamespaceManager manager)
        {
            this.assemblyReferences.WriteReferences(document, manager);
            this.projectReferences.WriteReferences(document, manager);
        }
    }
}
