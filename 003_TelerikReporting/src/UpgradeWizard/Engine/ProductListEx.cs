using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// The known products, marked installed from the registry: each subkey of
    /// HKEY_LOCAL_MACHINE\SOFTWARE\Telerik\Reporting\Products is one installed product.
    /// </summary>
    internal class ProductListEx : ProductList
    {
        internal const string InstalledProductsKey = @"SOFTWARE\Telerik\Reporting\Products";

        public ProductListEx()
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (RegistryKey productsKey = baseKey.OpenSubKey(InstalledProductsKey))
            {
                if (productsKey == null)
                {
                    return;
                }
                var products = new RegKey(productsKey);
                foreach (string name in products.GetSubKeyNames())
                {
                    IRegistryKey productKey = products.OpenSubKey(name);
                    Product installed = Product.CreateFromRegistry(productKey);
                    productKey.Close();
                    Product product = installed == null ? null : this.GetProduct(installed.Version.ToString());
                    if (product == null)
                    {
                        Trace.WriteLine("Installed product not known, or its folder is missing: " + name);
                        continue;
                    }
                    product.InstallDir = installed.InstallDir;
                    product.MinimumFrameworkVersion = installed.MinimumFrameworkVersion;
                    product.ScanInstalledAssemblies();
                }
            }
        }

        /// <summary>True when any product has an assembly of that simple name.</summary>
        public bool ContainsAssembly(AssemblyName assemblyName)
        {
            return this.Any(product => product.Assemblies.Contains(assemblyName));
        }

        /// <summary>
        /// The mapping from one version to another, through every version in between; a
        /// downgrade reverses the mapping of the upgrade. Null when a version is unknown.
        /// </summary>
        public Mapping GetUpgradeMapping(string fromVersion, string toVersion)
        {
            Product from = this.GetProduct(fromVersion);
            Product to = this.GetProduct(toVersion);
            if (from == null || to == null)
            {
                return null;
            }
            bool downgrade = from.Version > to.Version;
            Product low = downgrade ? to : from;
            Product high = downgrade ? from : to;

            var mapping = new Mapping { OldProduct = from, NewProduct = to };
            mapping.Merge(this.Where(p => p.Version > low.Version && p.Version <= high.Version).Select(p => p.Mapping));
            if (downgrade)
            {
                mapping.ReverseRules();
            }
            mapping.AddMissingRules();
            return mapping;
        }

        /// <summary>
        /// The newest installed product that every project of the items can be upgraded to.
        /// </summary>
        public Product GetLastApplicableVersion(UpgradeItems items)
        {
            return this
                .Where(product => product.IsInstalled
                    && items.OfType<IProject>().All(project => ProjectItem.CanBeCheckedForUpgrade(project, product.MinimumFrameworkVersion)))
                .OrderBy(product => product.Version)
                .LastOrDefault();
        }
    }
}
