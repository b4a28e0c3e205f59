namespace Tests.UpgradeWizard
{
    using System;
    using System.IO;
    using Microsoft.Win32;
    using Telerik.Reporting.UpgradeWizard.Engine;

    /// <summary>
    /// Release 12 of the test data installed (copied to a folder and written in the registry), and
    /// fresh copies of the sample solution, whose web site holds release 10's assemblies.
    /// </summary>
    internal static class TestProducts
    {
        public const string OldVersion = "10.0.0.0";
        public const string NewVersion = "12.0.18.416";

        static readonly string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        static readonly Lazy<string> root = new Lazy<string>(Install);

        public static string InstallFolder
        {
            get { return Path.Combine(root.Value, "install"); }
        }

        public static string CopySampleSolution()
        {
            string target = Path.Combine(root.Value, "solution-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(data, "SampleSolution"), target);
            return Path.Combine(target, "Sample.sln");
        }

        static void Copy(string source, string target)
        {
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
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
            Registry.LocalMachine.DeleteSubKeyTree(ProductListEx.InstalledProductsKey, false);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProductListEx.InstalledProductsKey + @"\Test Release 12"))
            {
                key.SetValue(string.Empty, Path.Combine(folder, "install"));
                key.SetValue("AssemblyVersion", NewVersion);
                key.SetValue("MinimumFrameworkVersion", "4.0");
            }
            return folder;
        }
    }
}
