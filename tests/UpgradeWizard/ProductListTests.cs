/*
 * Checks the product catalog the upgrade engine builds. The embedded list gives three releases,
 * each with its own assembly names and versions, and a lookup by version string returns the listed
 * product object or null. ProductListEx adds upgrade mappings between two releases, which rename
 * assemblies going up and coming back down. It also marks as installed the release that
 * TestProducts writes into the registry. The class joins that collection, so it runs against the
 * registry entry the collection writes.
 */
namespace Tests.UpgradeWizard
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Telerik.Reporting.UpgradeWizard.Engine;
    using Telerik.Reporting.Vs.Common;
    using Xunit;

    [Collection(TestProducts.Collection)]
    public class ProductListTests
    {
        /// <summary>
        /// Renders an assembly list as space-separated "Name/Version" pairs in list order, so one
        /// string comparison checks names, versions and order together.
        /// </summary>
        static string Names(Assemblies assemblies)
        {
            return string.Join(" ", assemblies.Select(a => a.Name + "/" + a.Version));
        }

        [Fact]
        public void LoadsTheEmbeddedListAndResolvesEachProductsAssemblies()
        {
            var products = new ProductList();

            Assert.Equal(new[] { "10.0.0.0", "11.0.0.0", "12.0.18.416" }, products.Select(p => p.Version.ToString()));
            Assert.Equal("Telerik.Reporting/10.0.0.0 Telerik.OpenAccess/10.0.0.0", Names(products[0].Assemblies));
            Assert.Equal("Telerik.Reporting/11.0.0.0 Telerik.Reporting.Cache.Database/11.0.0.0", Names(products[1].Assemblies));
            Assert.Equal("Telerik.Reporting/12.0.18.416 Telerik.Reporting.Cache.Database/12.0.18.416", Names(products[2].Assemblies));
            // Assert.Same proves GetProduct returns the listed instance itself, not an equal copy.
            // An unknown version gives null rather than an exception.
            Assert.Same(products[1], products.GetProduct("11.0.0.0"));
            Assert.Null(products.GetProduct("9.0.0.0"));
        }

        [Fact]
        public void UpgradeMappingChainsTheVersionsInBetweenAndReverses()
        {
            var products = new ProductListEx();
            Mapping up = products.GetUpgradeMapping(TestProducts.OldVersion, TestProducts.NewVersion);
            Mapping down = products.GetUpgradeMapping(TestProducts.NewVersion, TestProducts.OldVersion);

            Assert.Equal("Telerik.Reporting/12.0.18.416", Names(up.ResolveAssembly(new AssemblyName("Telerik.Reporting, Version=10.0.0.0"))));
            Assert.Equal("Telerik.Reporting.Cache.Database/12.0.18.416", Names(up.ResolveAssembly(new AssemblyName("Telerik.OpenAccess, Version=10.0.0.0"))));
            Assert.Equal("Telerik.OpenAccess/10.0.0.0", Names(down.ResolveAssembly(new AssemblyName("Telerik.Reporting.Cache.Database, Version=12.0.18.416"))));
            Assert.Equal("Telerik.Reporting/10.0.0.0", Names(down.ResolveAssembly(new AssemblyName("Telerik.Reporting, Version=12.0.18.416"))));
            Assert.Null(products.GetUpgradeMapping("9.0.0.0", TestProducts.NewVersion));
        }

        [Fact]
        public void InstalledProductComesFromTheRegistryWithItsAssemblies()
        {
            // Reading InstallFolder first runs the one-time install, which writes the registry
            // entry that ProductListEx reads. If the list were built before it, no product would
            // be installed.
            string installFolder = TestProducts.InstallFolder;

            var products = new ProductListEx();

            // Single fails on zero or on several installed products. Install clears the key so the
            // test release is the only entry.
            Product installed = products.Single(p => p.IsInstalled);
            Assert.Equal(TestProducts.NewVersion, installed.Version.ToString());
            Assert.Equal(installFolder, installed.InstallDir);
            // The registry value "4.0" comes back as Version(4, 0).
            Assert.Equal(new Version(4, 0), installed.MinimumFrameworkVersion);
            // The lookup uses a name with no version. The entry found has a CodeBase that points
            // into the install folder's bin directory.
            AssemblyName reporting = installed.Assemblies[installed.Assemblies.IndexOf(new AssemblyName("Telerik.Reporting"))];
            Assert.Equal(Path.Combine(installFolder, "bin", "Telerik.Reporting.dll"), new Uri(reporting.CodeBase).LocalPath);
            Assert.True(products.ContainsAssembly(new AssemblyName("Telerik.OpenAccess")));
            Assert.False(products.ContainsAssembly(new AssemblyName("System.Web")));
        }
    }
}
