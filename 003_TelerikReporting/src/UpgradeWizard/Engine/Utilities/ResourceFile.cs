/*
 * Loads a .resx file, records the versioned assembly names that its entries' type names point to,
 * and can write the entries back out. The constructor reads every metadata and resource node once
 * through a TypeAnalyzer, asking only for each node's value type name, so assemblies are noted
 * without building any values. SaveAs reads the source again, this time building each value
 * through a TypeResolver seeded with the recorded names, then writes all entries to the target
 * path.
 */
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Resources;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    internal class ResourceFile
    {
        private string fileName;
        private string basePath;

        private Vs.Common.AssemblyNames assemblyNames;

        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }

        public string BasePath
        {
            get
            {
                return this.basePath;
            }
        }

        public Vs.Common.AssemblyNames AssemblyNames
        {
            get
            {
                return this.assemblyNames;
            }
        }

        /// <summary>
        /// Uses the file's own directory as the base path, so relative file references inside the
        /// resx resolve next to it.
        /// </summary>
        public ResourceFile(string fileName)
            : this(fileName, Path.GetDirectoryName(fileName))
        {
        }

        public ResourceFile(string fileName, string basePath)
        {
            this.fileName = fileName;
            this.basePath = basePath;

            var typeAnalyzer = new TypeAnalyzer();
            using (var resourceReader = new ResXResourceReader(this.fileName))
            {
                resourceReader.BasePath = this.basePath;
                // With data nodes on, the enumerators yield ResXDataNode objects instead of built
                // values, which the casts below rely on.
                resourceReader.UseResXDataNodes = true;

                var metadataEnumerator = resourceReader.GetMetadataEnumerator();
                while (metadataEnumerator.MoveNext())
                {
                    var dataNode = (ResXDataNode)metadataEnumerator.Value;
                    // The returned name is thrown away: the call is made only so the type name
                    // passes through the analyzer, which collects its assembly.
                    dataNode.GetValueTypeName(typeAnalyzer);
                }

                var resourceEnumerator = resourceReader.GetEnumerator();
                while (resourceEnumerator.MoveNext())
                {
                    var dataNode = (ResXDataNode)resourceEnumerator.Value;
                    dataNode.GetValueTypeName(typeAnalyzer);
                }
            }

            this.assemblyNames = typeAnalyzer.AssemblyNames;
        }

        public void Save()
        {
            this.SaveAs(this.fileName);
        }

        public void SaveAs(string fileName)
        {
            var typeResolver = new TypeResolver();
            // Seeding the resolver makes it load these recorded versions whenever a requested
            // assembly has the same simple name.
            foreach (AssemblyName assemblyName in this.assemblyNames)
            {
                typeResolver.ReferenceAssembly(assemblyName);
            }

            // All values are built into memory before the writer opens, because Save passes the
            // file's own name and the reader must be closed before that file is overwritten.
            System.Collections.IDictionary metadata = new System.Collections.Hashtable();
            System.Collections.IDictionary resources = new System.Collections.Hashtable();
            using (var resourceReader = new ResXResourceReader(this.fileName))
            {
                resourceReader.BasePath = this.basePath;
                resourceReader.UseResXDataNodes = true;

                var metadataEnumerator = resourceReader.GetMetadataEnumerator();
                while (metadataEnumerator.MoveNext())
                {
                    var dataNode = (ResXDataNode)metadataEnumerator.Value;
                    var metadataObject = dataNode.GetValue(typeResolver);
                    // Hashtable.Add throws on a duplicate name. Hashtable has no fixed order, so
                    // entries may be written in a different order than they were read.
                    metadata.Add(dataNode.Name, metadataObject);
                }

                var resourceEnumerator = resourceReader.GetEnumerator();
                while (resourceEnumerator.MoveNext())
                {
                    var dataNode = (ResXDataNode)resourceEnumerator.Value;
                    var resourceObject = dataNode.GetValue(typeResolver);
                    resources.Add(dataNode.Name, resourceObject);
                }
            }

            // Reading above always used the old name; the new name is stored first, so later Save
            // calls write to it.
            this.fileName = fileName;
            using (var resourceWriter = new ResXResourceWriter(this.fileName))
            {
                resourceWriter.BasePath = this.basePath;
                foreach (var name in metadata.Keys)
                {
                    resourceWriter.AddMetadata((string)name, metadata[name]);
                }

                foreach (var name in resources.Keys)
                {
                    resourceWriter.AddResource((string)name, resources[name]);
                }
            }
        }
    }
}
