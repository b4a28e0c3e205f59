/*
 * Runs ProjectAnalyzer.IsUpgradeRequired over the sample solution after editing its files. The web
 * application and the web site should need an upgrade only while they still reference release 10
 * assemblies. Each case works on its own fresh copy, so edits made in one case never reach the
 * next.
 */
namespace Tests.UpgradeWizard
{
    using System.IO;
    using System.Linq;
    using Telerik.Reporting.UpgradeWizard;
    using VisualStudioStandIn;
    using Xunit;

    [Collection(TestProducts.Collection)]
    public class ProjectAnalyzerTests
    {
        /// <summary>The sample solution's web application and web site after a change to its files.</summary>
        static bool[] UpgradeRequired(System.Action<string> change)
        {
            // Touching InstallFolder installs the test release first, so the analyzer sees release
            // 12 as installed.
            _ = TestProducts.InstallFolder;
            string solution = TestProducts.CopySampleSolution();
            change(Path.GetDirectoryName(solution));
            var analyzer = new ProjectAnalyzer();
            // Skipping the entry named "Sites" leaves two results, for the web application and the
            // web site, in the order the solution lists them.
            return new DteStandIn(solution).Projects.Where(p => p.Name != "Sites").Select(analyzer.IsUpgradeRequired).ToArray();
        }

        static void Replace(string file, string oldText, string newText)
        {
            File.WriteAllText(file, File.ReadAllText(file).Replace(oldText, newText));
        }

        [Fact]
        public void OldReferencesNeedAnUpgradeAndCurrentOrNoneDoNot()
        {
            // Unchanged, both the project and the site still point at release 10.
            Assert.Equal(new[] { true, true }, UpgradeRequired(folder => { }));

            Assert.Equal(new[] { false, false }, UpgradeRequired(folder =>
            {
                Replace(Path.Combine(folder, "WebApp", "WebApp.csproj"), "Version=10.0.0.0", "Version=12.0.18.416");
                // The web site has no project file. Its references are its web.config and the
                // assemblies in its bin folder, and both are moved to release 12: the config is
                // rewritten and bin is refilled from the installed release.
                Replace(Path.Combine(folder, "Sites", "WebSite", "web.config"), "Telerik.OpenAccess, Version=10.0.0.0", "Telerik.Reporting.Cache.Database, Version=12.0.18.416");
                string bin = Path.Combine(folder, "Sites", "WebSite", "bin");
                Directory.Delete(bin, true);
                Directory.CreateDirectory(bin);
                foreach (string file in Directory.GetFiles(Path.Combine(TestProducts.InstallFolder, "bin")))
                {
                    File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));
                }
            }));

            Assert.Equal(new[] { false, false }, UpgradeRequired(folder =>
            {
                // Renaming the references to "Other" leaves no product assembly at all, which also
                // counts as not needing an upgrade.
                Replace(Path.Combine(folder, "WebApp", "WebApp.csproj"), "<Reference Include=\"Telerik.Reporting", "<Reference Include=\"Other");
                Replace(Path.Combine(folder, "Sites", "WebSite", "web.config"), "Telerik.OpenAccess", "Other");
                Directory.Delete(Path.Combine(folder, "Sites", "WebSite", "bin"), true);
            }));
        }
    }
}
