/*
 * Walks the upgrade wizard form page by page as a user would: it presses Next until each expected
 * page appears, then Finish. The solution copy's web application targets a framework below the
 * release's minimum. The outcome shows that only the web site was upgraded and backed up. It also
 * shows that the log records a successful upgrade and that the DTE is asked to open the log once
 * at the end. The UI service answers No to questions, and no message may be shown.
 */
namespace Tests.UpgradeWizard
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Telerik.Reporting.UpgradeWizard;
    using VisualStudioStandIn;
    using Xunit;

    [Collection(TestProducts.Collection)]
    public class WizardRunTests
    {
        /// <summary>
        /// Clicks the named button, then pumps the message loop until a control with the page's
        /// name exists or 30 seconds pass. Controls.Find searches nested controls too. A null page
        /// means click only, and the final assertion names any page that never showed.
        /// </summary>
        static void NextUntil(Form wizard, string button, string page)
        {
            ((Button)wizard.Controls.Find(button, true).Single()).PerformClick();
            DateTime end = DateTime.Now.AddSeconds(30);
            while (page != null && !wizard.Controls.Find(page, true).Any() && DateTime.Now < end)
            {
                // DoEvents lets the form handle the click and the work that follows on this
                // thread; without it the next page could not appear.
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(page == null || wizard.Controls.Find(page, true).Any(), page);
        }

        [Fact]
        public void WizardWalkedPageByPageUpgradesTheSampleSolution()
        {
            // Installs the test release before the wizard reads the installed products.
            _ = TestProducts.InstallFolder;
            string solution = TestProducts.CopySampleSolution();
            string folder = Path.GetDirectoryName(solution);
            string project = Path.Combine(folder, "WebApp", "WebApp.csproj");
            // Below the release's minimum framework: the Project page leaves it unticked.
            File.WriteAllText(project, File.ReadAllText(project).Replace("v4.5", "v3.5"));
            var dte = new DteStandIn(solution);
            var ui = new UIServiceStandIn { Answer = DialogResult.No };

            using (var wizard = new UpgradeWizardForm(new Services { { typeof(EnvDTE.DTE), dte.Dte }, { typeof(IUIService), ui } }))
            {
                wizard.Show();
                NextUntil(wizard, "next", "ProjectPage");
                NextUntil(wizard, "next", "BackupPage");
                NextUntil(wizard, "next", "PreviewPage");
                NextUntil(wizard, "next", "SummaryPage");
                NextUntil(wizard, "finish", null);
                // Pressing Finish closes the form with OK.
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }

            Assert.Empty(ui.Messages);
            // The unticked web application still references release 10 and has no backup folder.
            Assert.Contains("Telerik.Reporting, Version=10.0.0.0", File.ReadAllText(project));
            Assert.False(Directory.Exists(Path.Combine(folder, "Backup", "WebApp")));
            Assert.Contains("Version=12.0.18.416", File.ReadAllText(Path.Combine(folder, "Sites", "WebSite", "web.config")));
            Assert.True(File.Exists(Path.Combine(folder, "Backup", "Sites", "WebSite", "web.config")));
            Assert.Contains("action=\"Upgrade\" type=\"Success\"", File.ReadAllText(Path.Combine(folder, "UpgradeWizardLog.xml")));
            // The DTE was asked to navigate only to the log file.
            Assert.Equal(new[] { Path.Combine(folder, "UpgradeWizardLog.xml") }, dte.Navigated);
        }
    }
}
