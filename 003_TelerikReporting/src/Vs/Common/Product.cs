/*
 * Describes a product version: its name, install folder, required framework, components and the
 * assembly names it ships. The assembly list is built lazily from the older product in the mapping
 * and the mapping's rules, so each product's list depends on the chain of products before it. A
 * product read from the registry also carries its install folder, which ScanInstalledAssemblies
 * uses to swap listed names for those read from the installed files. GetDescription gives a short
 * text of whichever details are set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// Defines Product with its assemblies and possible mapping to an older product
    /// </summary>
    internal class Product
    {
        #region Fields

        private string name;
        private readonly Version version;

        /// <summary>
        /// Filled only by ResolveAssemblies and ScanInstalledAssemblies; readers go through the
        /// Assemblies property so that the list is resolved first.
        /// </summary>
        private readonly Assemblies assemblies;

        /// <summary>
        /// Holds the link to the older product and the add, remove and map rules loaded for this
        /// version.
        /// </summary>
        private Mapping mapping;

        private string installDir;
        private Version minimumFrameworkVersion;

        private readonly List<Component> components = new List<Component>();

        #endregion Fields

        #region Properties

        public Version Version
        {
            get { return version; }
        }

        internal Assemblies Assemblies
        {
            get
            {
                // Each read calls ResolveAssemblies, which returns at once when the list is
                // already non-empty.
                ResolveAssemblies();

                return assemblies;
            }
        }

        public List<Component> Components
        {
            get { return components; }
        }

        public bool IsInstalled
        {
            // Only checks that a folder was recorded, not that it still exists.
            get { return !string.IsNullOrEmpty(installDir); }
        }

        #endregion Properties

        #region Methods

        public string Name
        {
            get
            {
                return name;
            } 
            set
            {
                this.name = value;
            }
        }

        #endregion Properties

        #region Methods

        public Mapping Mapping
        {
            get { return mapping; }
            set { mapping = value; }
        }

        public string InstallDir
        {
            get { return installDir; }
            set { installDir = value; }
        }

        public Version MinimumFrameworkVersion
        {
            get { return minimumFrameworkVersion; }
            set { minimumFrameworkVersion = value; }
        }

        public string GetDescription()
        {
            var description = new StringBuilder();

            // Each line is added only when its value is set, and Trim drops the final newline; a
            // product with nothing set gives an empty string.
            if(!string.IsNullOrWhiteSpace(this.Name))
            {
                description.AppendFormat("Name: {0}{1}", this.Name, System.Environment.NewLine);
            }
            
            if (this.Version != null)
            {
                description.AppendFormat("Version: {0}{1}", this.Version, System.Environment.NewLine);
            }

            if(!string.IsNullOrWhiteSpace(this.InstallDir))
            {
                description.AppendFormat("Installation Folder: {0}{1}", this.InstallDir, System.Environment.NewLine);
            }

            if (this.MinimumFrameworkVersion != null)
            {
                description.AppendFormat("Requires: .NET Framework {0}{1}", this.MinimumFrameworkVersion, System.Environment.NewLine);
            }

            return description.ToString().Trim();
        }

        #endregion Methods

        #region Constructors

        public Product(string version, string name)
        {
            this.name = name;
            // new Version throws on a string it cannot parse, such as an empty one, so a
            // constructed product always has a version.
            this.version = new Version(version);
            assemblies = new Assemblies();
            mapping = new Mapping();
        }

        public Product(string version, string name, string installDirectory, Version minimumFrameworkVersion)
        {
            this.name = name;
            this.version = new Version(version);
            assemblies = new Assemblies();
            mapping = new Mapping();
            this.installDir = installDirectory;
            this.minimumFrameworkVersion = minimumFrameworkVersion;
        }

        /// <summary>
        /// Returns null when the key is null, when the default value does not name an existing
        /// folder, or when AssemblyVersion is empty.
        /// </summary>
        public static Product CreateFromRegistry(IRegistryKey productRegistryKey)
        {
            if(productRegistryKey == null)
            {
                return null;
            }

            Product product = null;

            // Empty segments are dropped, so a trailing backslash does not leave the product name
            // empty.
            var keyParts = productRegistryKey.Name.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            //The last part of the registry key name should be the product name
            var productName = keyParts.LastOrDefault();

            // The key's default value holds the install folder.
            var installDirectory = productRegistryKey.GetValue(string.Empty, string.Empty).ToString();
            var assemblyVersion = productRegistryKey.GetValue("AssemblyVersion", string.Empty).ToString();

            if(!string.IsNullOrEmpty(installDirectory) && Directory.Exists(installDirectory) && !string.IsNullOrEmpty(assemblyVersion))
            {
                Version minimumFrameworkVersion;
                // Defaults to "2.0" when the value is absent; if the stored text does not parse,
                // the minimum version stays null.
                Version.TryParse(productRegistryKey.GetValue("MinimumFrameworkVersion", "2.0").ToString(), out minimumFrameworkVersion);
                product = new Product(assemblyVersion, productName, installDirectory, minimumFrameworkVersion);
            }

            return product;
        }

        #endregion Constructors

        /// <summary>
        /// Starts from the older product's resolved list, then applies the rules in order, removing
        /// each rule's old names and adding its new ones. For example, an old list {A,B} with the
        /// rules remove A, map B-&gt;B2 and add C gives {B2,C}. An empty result is rebuilt on every
        /// read.
        /// </summary>
        internal void ResolveAssemblies()
        {
            // A non-empty list counts as resolved, which also preserves names replaced by
            // ScanInstalledAssemblies.
            if (assemblies.Count > 0)
            {
                return;
            }

            if (mapping.OldProduct != null)
            {
                // The older product resolves recursively first, so the rules of the whole chain
                // back to the first product are applied.
                mapping.OldProduct.ResolveAssemblies();

                assemblies.AddRange(mapping.OldProduct.Assemblies.ToArray());
            }

            foreach (var mappingRule in mapping.MappingRules)
            {
                foreach (AssemblyName assemblyName in mappingRule.OldAssemblies)
                {
                    assemblies.Remove(assemblyName);
                }

                foreach (AssemblyName assemblyName in mappingRule.NewAssemblies)
                {
                    assemblies.Add(assemblyName);
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} v{1}", name, version);
        }

        /// <summary>
        /// Returns the stored entry that the list treats as equal to the given name, which may
        /// carry details read from the installed file, or the argument itself when it is not
        /// listed.
        /// </summary>
        public AssemblyName GetFullName(AssemblyName assemblyName)
        {
            var index = this.Assemblies.IndexOf(assemblyName);
            if (index > -1)
            {
                assemblyName = this.Assemblies[index];
            }

            return assemblyName;
        }

        internal void ScanInstalledAssemblies()
        {
            // Does nothing when no install folder is set or the folder has no bin subfolder.
            if (!string.IsNullOrEmpty(installDir))
            {
                var filter = "*.dll";
                var fullPath = Path.Combine(this.installDir, "bin");
                if (Directory.Exists(fullPath))
                {
                    // Only the top level of bin is searched.
                    var files = Directory.GetFiles(fullPath, filter);
                    foreach (string file in files)
                    {
                        try
                        {
                            // GetAssemblyName throws for a DLL that is not a managed assembly;
                            // such files are skipped.
                            var assemblyName = AssemblyName.GetAssemblyName(file);
                            // Reading this.Assemblies resolves the list first. A listed name is
                            // removed and re-added so that the list holds the name read from the
                            // file, which moves it to the end.
                            if (this.Assemblies.Contains(assemblyName))
                            {
                                this.assemblies.Remove(assemblyName);
                                this.assemblies.Add(assemblyName);
                            }
                        }
                        catch (Exception)
                        {
                            //Problem getting assembly name of file - should not occur.
                        }
                    }
                }
            }
        }
    }
}
