namespace Tests.UpgradeWizard
{
    using System;
    using System.CodeDom.Compiler;
    using System.IO;
    using System.Linq;
    using Microsoft.Win32;
    using Telerik.Reporting.UpgradeWizard.Engine;

    /// <summary>
    /// The product assemblies of releases 10 and 12 (compiled once a run), release 12 installed
    /// in a folder and in the registry, and fresh copies of the sample solution.
    /// </summary>
    internal static class TestProducts
    {
        public const string OldVersion = "10.0.0.0";
        public const string NewVersion = "12.0.18.416";

        static readonly Lazy<string> root = new Lazy<string>(Build);

        public static string InstallFolder
        {
            get { return Path.Combine(root.Value, "install"); }
        }

        public static string OldAssemblies
        {
            get { return Path.Combine(root.Value, "old"); }
        }

        /// <summary>A copy of the sample solution with release 10's assemblies in the web site's bin.</summary>
        public static string CopySampleSolution()
        {
            string target = Path.Combine(root.Value, "solution-" + Guid.NewGuid().ToString("N"));
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "SampleSolution");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(target, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            Directory.CreateDirectory(Path.Combine(target, "WebSite", "bin"));
            foreach (string file in Directory.GetFiles(OldAssemblies))
            {
                File.Copy(file, Path.Combine(target, "WebSite", "bin", Path.GetFileName(file)));
            }
            return Path.Combine(target, "Sample.sln");
        }

        static string Build()
        {
            string folder = Path.Combine(Path.GetTempPath(), "upgrade-tests-" + Guid.NewGuid().ToString("N"));
            Compile(Path.Combine(folder, "old"), OldVersion, "Telerik.Reporting", "Telerik.OpenAccess");
            Compile(Path.Combine(folder, "install", "bin"), NewVersion, "Telerik.Reporting", "Telerik.Reporting.Cache.Database");
            Directory.CreateDirectory(Path.Combine(folder, "install", "Html5"));
            File.WriteAllText(Path.Combine(folder, "install", "Html5", "viewer.js"), "/* report viewer script, release 12 */\n");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProductListEx.InstalledProductsKey + @"\Test Release 12"))
            {
                key.SetValue(string.Empty, Path.Combine(folder, "install"));
                key.SetValue("AssemblyVersion", NewVersion);
                key.SetValue("MinimumFrameworkVersion", "4.0");
            }
            return folder;
        }

        static void Compile(string folder, string version, params string[] assemblies)
        {
            Directory.CreateDirectory(folder);
            foreach (string name in assemblies)
            {
                var parameters = new CompilerParameters { OutputAssembly = Path.Combine(folder, name + ".dll") };
                CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                    "[assembly: System.Reflection.AssemblyVersion(\"" + version + "\")] namespace Telerik.Reporting { public enum Orientation { Portrait, Landscape } }");
                if (results.Errors.HasErrors)
                {
                    throw new InvalidOperationException(string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>()));
                }
            }
        }
    }
}
