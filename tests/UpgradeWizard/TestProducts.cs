/*
 * Sets up, once per process, the release that the other tests find installed. Install copies the
 * installed-product data into a fresh temp folder, saves the machine-wide installed-products
 * registry key, and replaces it with a single entry pointing at that folder. The Lazy root runs
 * Install on the first access to InstallFolder or CopySampleSolution, from whichever test comes
 * first. InstalledRelease is disposed after the collection's tests and writes the saved key back.
 * SavedKey snapshots a registry tree, with each value's kind and all subkeys, so it can be
 * recreated.
 */
namespace Tests.UpgradeWizard
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Microsoft.Win32;
    using Telerik.Reporting.UpgradeWizard.Engine;
    using Xunit;

    /// <summary>
    /// Release 12 of the test data installed (copied to a folder and written in the registry), and
    /// fresh copies of the sample solution, whose web site holds release 10's assemblies.
    /// </summary>
    internal static class TestProducts
    {
        /// <summary>The tests that install the release; the products found installed come back after them.</summary>
        public const string Collection = "Installed release";
        public const string OldVersion = "10.0.0.0";
        public const string NewVersion = "12.0.18.416";

        /// <summary>
        /// The test data sits beside the test assembly, in a "data" folder.
        /// </summary>
        static readonly string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        /// <summary>
        /// A Lazy built from a function alone is thread-safe with execution and publication, so
        /// Install runs once even if tests touch it concurrently.
        /// </summary>
        static readonly Lazy<string> root = new Lazy<string>(Install);
        /// <summary>
        /// Set only by Install. If Install never ran it stays null and PutBack does nothing.
        /// </summary>
        static SavedKey found;

        public static string InstallFolder
        {
            get { return Path.Combine(root.Value, "install"); }
        }

        public static string CopySampleSolution()
        {
            // Each call gets a new GUID-named folder, so every test's copy is separate under the
            // same temp root.
            string target = Path.Combine(root.Value, "solution-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(data, "SampleSolution"), target);
            return Path.Combine(target, "Sample.sln");
        }

        static void Copy(string source, string target)
        {
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // Substring drops the source path and the separator after it. For example,
                // SampleSolution's "WebApp/Web.config" becomes "WebApp/Web.config" under the
                // target.
                string copy = Path.Combine(target, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
        }

        static string Install()
        {
            string folder = Path.Combine(Path.GetTempPath(), "upgrade-tests-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(data, "InstalledProduct"), Path.Combine(folder, "install"));
            // The tests' release is the only installed product.
            found = new SavedKey(Registry.LocalMachine, ProductListEx.InstalledProductsKey);
            // Passing false makes a missing key not an error.
            Registry.LocalMachine.DeleteSubKeyTree(ProductListEx.InstalledProductsKey, false);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProductListEx.InstalledProductsKey + @"\Test Release 12"))
            {
                // The default value holds the install folder. AssemblyVersion and
                // MinimumFrameworkVersion are what ProductListTests reads back as the installed
                // product's version and framework.
                key.SetValue(string.Empty, Path.Combine(folder, "install"));
                key.SetValue("AssemblyVersion", NewVersion);
                key.SetValue("MinimumFrameworkVersion", "4.0");
            }
            return folder;
        }

        internal static void PutBack()
        {
            found?.PutBack();
        }
    }

    /// <summary>
    /// xUnit makes one instance of this fixture for the collection and disposes it after the
    /// collection's tests, and that is when the registry is put back.
    /// </summary>
    [CollectionDefinition(TestProducts.Collection)]
    public class InstalledRelease : ICollectionFixture<InstalledRelease>, IDisposable
    {
        public void Dispose()
        {
            TestProducts.PutBack();
        }
    }

    /// <summary>A registry key as it was found, with its values and subkeys (none when missing).</summary>
    internal class SavedKey
    {
        readonly RegistryKey root;
        readonly string path;
        readonly List<Tuple<string, object, RegistryValueKind>> values;
        readonly List<SavedKey> subKeys;

        /// <summary>
        /// Reads the key recursively. A missing key leaves values and subKeys null, which Write
        /// treats as nothing to recreate.
        /// </summary>
        public SavedKey(RegistryKey root, string path)
        {
            this.root = root;
            this.path = path;
            using (RegistryKey key = root.OpenSubKey(path))
            {
                if (key != null)
                {
                    // Each value's kind is kept so that Write can recreate it with the same
                    // registry type; a DWORD stays a DWORD rather than becoming a string.
                    this.values = key.GetValueNames().Select(name => Tuple.Create(name, key.GetValue(name), key.GetValueKind(name))).ToList();
                    this.subKeys = key.GetSubKeyNames().Select(name => new SavedKey(root, path + @"\" + name)).ToList();
                }
            }
        }

        public void PutBack()
        {
            // Deletes whatever the path holds now, including keys the tests added, then rewrites
            // the snapshot. A key that was missing at first stays missing.
            this.root.DeleteSubKeyTree(this.path, false);
            this.Write();
        }

        void Write()
        {
            if (this.values == null)
            {
                return;
            }
            using (RegistryKey key = this.root.CreateSubKey(this.path))
            {
                this.values.ForEach(value => key.SetValue(value.Item1, value.Item2, value.Item3));
            }
            // Each subkey is written after its parent's values, repeating down the tree.
            this.subKeys.ForEach(subKey => subKey.Write());
        }
    }
}
