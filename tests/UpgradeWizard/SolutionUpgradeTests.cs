/*
 * Drives the upgrade engine directly on a copy of the sample solution. The constructor puts a DTE
 * over the copy, the product list, a logger and a checksum service into an UpgradeContext. It then
 * builds the SolutionItem, which analyzes the solution into a tree of upgrade items. Tests set the
 * target version and backup path, call Backup, Upgrade and Restore in that order, and check the
 * rewritten files. xUnit makes a new instance for each test, so each test starts from its own
 * copy.
 */
namespace Tests.UpgradeWizard
{
    using System;
    using System.IO;
    using System.Linq;
    using Telerik.Reporting.UpgradeWizard.Engine;
    using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
    using Telerik.Reporting.UpgradeWizard.Engine.Services;
    using VisualStudioStandIn;
    using Xunit;

    [Collection(TestProducts.Collection)]
    public class SolutionUpgradeTests
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the copy already exists when the
        /// constructor takes its folder.
        /// </summary>
        readonly string solutionFile = TestProducts.CopySampleSolution();
        readonly string folder;
        readonly UpgradeContext context;
        readonly LoggerService logger = new LoggerService();
        readonly SolutionItem solution;

        public SolutionUpgradeTests()
        {
            this.folder = Path.GetDirectoryName(this.solutionFile);
            var dte = new DteStandIn(this.solutionFile).Dte;
            // The DTE is the only service given at construction. The logger and the checksum
            // service are added to the context afterwards.
            var services = new Services { { typeof(EnvDTE.DTE), dte } };
            this.context = new UpgradeContext(services) { Products = new ProductListEx() };
            this.context.AddService(typeof(ILoggerService), this.logger);
            // The checksum service takes the context, so it can only be added once the context
            // exists.
            this.context.AddService(typeof(IChecksumValidaionService), new ChecksumValidationService(this.context));
            this.solution = new SolutionItem(this.context, dte.Solution);
            // The solution item is built with the context and then stored back on it, so the items
            // can reach the solution through the context.
            this.context.Solution = this.solution;
        }

        string Read(string relativePath)
        {
            return File.ReadAllText(Path.Combine(this.folder, relativePath));
        }

        static string Kinds(IUpgradeItem item)
        {
            var container = item as UpgradeItemContainer;
            // Writes an item's type name and, for a container, its children's kinds in
            // parentheses, recursing down the tree. For example: "ProjectItem(BinaryReferencesItem
            // ConfigItem)".
            return container == null ? item.GetType().Name : item.GetType().Name + "(" + string.Join(" ", container.Items.Select(Kinds)) + ")";
        }

        [Fact]
        public void AnalysisFindsEachKindOfItem()
        {
            Assert.True(this.solution.IsForUpgrade);

            Assert.Equal(
                "ProjectItem(WebPageItem(RegisterDirectivesItem AssemblyDirectivesItem) ServiceItem ConfigItem FileItem ResourceItem) "
                + "ProjectItem(BinaryReferencesItem ConfigItem)",
                string.Join(" ", this.solution.Items.Select(Kinds)));
            // Every top-level item reports the old version, 10.0.0.0.
            Assert.All(this.solution.Items, item => Assert.Equal(new Version(TestProducts.OldVersion), item.Version));
        }

        [Fact]
        public void AGenericTypeNameSplitsAtTheCommaAfterItsArguments()
        {
            string name, assembly;
            // The type name has a comma inside its bracketed generic arguments. The split must
            // skip that comma and use the one after the closing brackets, which gives "Generic`1"
            // and "Other".
            Telerik.Reporting.UpgradeWizard.Engine.Utilities.TypeNamesHelper.GetShortAndQualifiedName(
                "Generic`1[[Telerik.Reporting.Report, Telerik.Reporting]], Other", out name, out assembly);

            Assert.Equal("Generic`1", name);
            Assert.Equal("Other", assembly);
        }

        [Fact]
        public void AProjectWhoseBackupFailedIsNotRestoredOverItsFiles()
        {
            string[] files = Directory.GetFiles(this.folder, "*", SearchOption.AllDirectories);
            Assert.True(this.solution.IsForUpgrade);
            // The backup path is the solution file itself rather than a folder, and Backup is
            // expected to return false with it.
            this.context.BackupPath = this.solutionFile;
            this.context.AddService(typeof(IBackupService), new BackupService());

            Assert.False(this.solution.Backup());
            this.solution.Restore();

            // After a failed backup, Restore must leave the same set of files as before.
            Assert.Equal(files, Directory.GetFiles(this.folder, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void UpgradeRewritesEveryItemAndBackupRestoresIt()
        {
            string backup = Path.Combine(this.folder, "Backup");
            string[] files = Directory.GetFiles(this.folder, "*", SearchOption.AllDirectories);
            // Snapshots every file's bytes, keyed by path, so each can be compared after Restore.
            var before = files.ToDictionary(f => f, File.ReadAllBytes);
            Assert.True(this.solution.IsForUpgrade);
            this.context.Version = new Version(TestProducts.NewVersion);
            // The backup folder is created after the file listing, so the backed-up copies are not
            // among the files compared at the end.
            this.context.BackupPath = Directory.CreateDirectory(backup).FullName;
            this.context.AddService(typeof(IBackupService), new BackupService());

            // If Backup or Upgrade fails, the assertion message lists each selected item's error.
            Assert.True(this.solution.Backup(), string.Join(Environment.NewLine, this.solution.SelectedItems.Select(i => i.Error)));
            Assert.True(this.solution.Upgrade(), string.Join(Environment.NewLine, this.solution.SelectedItems.Select(i => i.Error)));
            // The log is saved into the solution folder so that its Upgrade action can be checked
            // below.
            this.logger.SaveLog(Path.Combine(this.folder, "UpgradeWizardLog.xml"));

            // Upgraded references carry the full name with Culture=neutral and
            // PublicKeyToken=null.
            const string newReporting = "Telerik.Reporting, Version=12.0.18.416, Culture=neutral, PublicKeyToken=null";
            string project = Read("WebApp/WebApp.csproj");
            Assert.Contains("<Reference Include=\"" + newReporting + "\">", project);
            // The HintPath points into the installed release's bin folder.
            Assert.Contains("<HintPath>" + Path.Combine(TestProducts.InstallFolder, "bin", "Telerik.Reporting.dll") + "</HintPath>", project);
            Assert.DoesNotContain("Version=10.0.0.0", project);
            Assert.DoesNotContain("Version=10.0.0.0", Read("WebApp/Web.config"));
            Assert.Contains("type=\"Telerik.Reporting.Handler, " + newReporting + "\"", Read("WebApp/Web.config"));
            Assert.Contains("Assembly=\"" + newReporting + "\"", Read("WebApp/Default.aspx"));
            Assert.Contains("<%@ Assembly Name=\"" + newReporting + "\"", Read("WebApp/Default.aspx"));
            Assert.Contains("Service=\"Telerik.Reporting.Service, " + newReporting + "\"", Read("WebApp/Service.svc"));
            Assert.Contains("Telerik.Reporting.Orientation, " + newReporting, Read("WebApp/Report.resx"));
            // The viewer script is compared whole: after the upgrade it holds release 12's script
            // text.
            Assert.Equal("/* report viewer script, release 12 */\n", Read("WebApp/Scripts/viewer.js"));
            Assert.Contains("Telerik.Reporting.Cache.Database, Version=12.0.18.416", Read("Sites/WebSite/web.config"));
            // The web site's bin folder now holds exactly the two release 12 assemblies. OrderBy
            // makes the check independent of the order the directory is listed in.
            Assert.Equal(new[] { "Telerik.Reporting.Cache.Database.dll", "Telerik.Reporting.dll" },
                Directory.GetFiles(Path.Combine(this.folder, "Sites", "WebSite", "bin")).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Contains("action=\"Upgrade\"", Read("UpgradeWizardLog.xml"));
            Assert.True(File.Exists(Path.Combine(this.folder, "_UpgradeWizard_Files", "UpgradeWizardLog.xslt")));

            // Restore must bring back every snapshotted file byte for byte. Files the run created,
            // such as the log, the backup and the _UpgradeWizard_Files folder, are outside the
            // snapshot.
            Assert.True(this.solution.Restore(), string.Join(Environment.NewLine, this.solution.SelectedItems.Select(i => i.Error)));

            foreach (string file in files)
            {
                Assert.True(before[file].SequenceEqual(File.ReadAllBytes(file)), file);
            }
        }
    }
}
