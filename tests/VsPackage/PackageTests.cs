/*
 * Loads the package into a Shell, lets it finish starting and opens a solution copy. It then
 * checks which of commands 260, 262, 263 and 264 show, the three tool windows registered, and the
 * usage event sent for the solution. CodingAssistantsTests reuses Start and Command. The last test
 * sets the per-user auto-start value, opens a solution and runs a message loop to see whether the
 * upgrade wizard appears, then puts the user's registry key back.
 */
namespace Tests.VsPackage
{
    using System;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.Win32;
    using Telerik.Reporting.UpgradeWizard;
    using Telerik.Reporting.VsX;
    using Tests.UpgradeWizard;
    using VisualStudioStandIn;
    using Xunit;

    [Collection(TestProducts.Collection)]
    public class PackageTests
    {
        /// <summary>
        /// Loads the package in the shell, lets the shell finish starting, then opens the solution
        /// (when there is one) as a user does. Messages are answered with OK.
        /// </summary>
        internal static OleMenuCommandService Start(Shell shell, string solution)
        {
            shell.UIService.Answer = DialogResult.OK;
            var package = shell.LoadPackage<Telerik.Reporting.VsX.Package>();
            shell.LeaveZombieState();
            if (solution != null)
            {
                shell.OpenSolution(solution);
            }
            // The package, used as a service provider, returns the menu command service that holds
            // the commands it registered.
            return (OleMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));
        }

        /// <summary>The command with its query-status rule applied.</summary>
        internal static MenuCommand Command(OleMenuCommandService commands, int id)
        {
            MenuCommand command = commands.FindCommand(new CommandID(Guids.guidTelerik_Reporting_VsPackageCmdSet, id));
            // Reading OleStatus runs the command's query-status rule, which sets Visible and
            // Enabled before callers read them.
            _ = command.OleStatus;
            return command;
        }

        static string Statuses(OleMenuCommandService commands)
        {
            // Lists each id, adding " hidden" when the command is not both visible and enabled.
            // For example: "260 262 hidden 263 264 hidden".
            return string.Join(" ", new[] { 260, 262, 263, 264 }.Select(id =>
            {
                MenuCommand command = Command(commands, id);
                return id + (command.Visible && command.Enabled ? "" : " hidden");
            }));
        }

        [Fact]
        public void LoadedPackageOffersItsCommandsAndWindowsAndTracksTheSolution()
        {
            var shell = new Shell();

            OleMenuCommandService commands = Start(shell, TestProducts.CopySampleSolution());
            // WaitOnUIThread runs queued work until the first analytics event has been sent.
            shell.WaitOnUIThread(() => shell.Analytics.Sent.Count > 0);

            Assert.Equal("260 262 263 264", Statuses(commands));
            Assert.Equal(new[] { "Data Explorer", "Report Explorer", "Group Explorer" }, shell.ToolWindows.Values.Select(w => w.Caption));
            // Exactly one event is sent, reporting that the solution uses the viewer and has a
            // reference.
            Assert.Equal("TrackFeature: ReportingComponentUsed: viewer; reference; VS 17.0", shell.Analytics.Sent.Single());
        }

        [Fact]
        public void WithoutASolutionTheSolutionCommandsHideAndTheWizardSaysSo()
        {
            var shell = new Shell();
            OleMenuCommandService commands = Start(shell, null);

            // With no solution, 262 and 264 are hidden, while 260 and 263 stay available.
            Assert.Equal("260 262 hidden 263 264 hidden", Statuses(commands));
            // The wizard command still runs, but it only shows a message asking for a solution.
            Command(commands, 260).Invoke();
            Assert.Equal("Please open a solution before running this wizard!", shell.UIService.Messages.Single());
        }

        [Fact]
        public void SavedFileOfAWebSiteWithoutReferenceIsTrackedAsSuch()
        {
            string solution = TestProducts.CopySampleSolution();
            string site = Path.Combine(Path.GetDirectoryName(solution), "Sites", "WebSite");
            // Deleting bin and adding a viewer script leaves the web site using the viewer with no
            // assembly reference.
            Directory.Delete(Path.Combine(site, "bin"), true);
            File.WriteAllText(Path.Combine(site, "viewer.js"), "/* any viewer */");
            var shell = new Shell();
            Start(shell, solution);
            shell.WaitOnUIThread(() => shell.Analytics.Sent.Count > 0);

            // Saving a page of the site leads to a second event, which reports "no reference".
            shell.Dte.SaveDocument(Path.Combine(site, "Default.aspx"));
            shell.WaitOnUIThread(() => shell.Analytics.Sent.Count > 1);

            Assert.Equal("TrackFeature: ReportingComponentUsed: viewer; no reference; VS 17.0", shell.Analytics.Sent.Last());
        }

        [Fact]
        public void OpeningASolutionStartsTheWizardOnlyWithAutoStartOn()
        {
            // The user's key is saved before WizardOpensOnOpen overwrites its auto-start value.
            // The finally block puts it back even if an assertion fails.
            var found = new SavedKey(Registry.CurrentUser, @"Software\Telerik\Reporting");
            try
            {
                Assert.True(WizardOpensOnOpen(1));
                Assert.False(WizardOpensOnOpen(0));
            }
            finally
            {
                found.PutBack();
            }
        }

        /// <summary>
        /// Opens the sample solution with auto-start set, and runs a message loop for a while (the
        /// wizard waits for Application.Idle); a wizard that opens is closed.
        /// </summary>
        static bool WizardOpensOnOpen(int autoStart)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Telerik\Reporting"))
            {
                // The value is written before the solution opens, so the package reads the value
                // set for this run.
                key.SetValue("UpgradeWizardAutoStart", autoStart);
            }
            // Installs the test release before the package sees the solution.
            _ = TestProducts.InstallFolder;
            Start(new Shell(), TestProducts.CopySampleSolution());
            bool opened = false;
            DateTime end = DateTime.Now.AddSeconds(3);
            // The wizard waits for Application.Idle, so a message loop must run. The WinForms
            // timer ticks on that loop every 50 ms.
            using (var context = new ApplicationContext())
            using (var timer = new Timer { Interval = 50 })
            {
                // A tick that finds the wizard open closes it. The loop ends on the first tick
                // after that, or after 3 seconds if no wizard appeared.
                timer.Tick += (sender, e) =>
                {
                    UpgradeWizardForm wizard = Application.OpenForms.OfType<UpgradeWizardForm>().FirstOrDefault();
                    if (wizard != null)
                    {
                        opened = true;
                        // Closing with Cancel keeps the wizard from upgrading anything.
                        wizard.ForceClose(DialogResult.Cancel);
                    }
                    else if (opened || DateTime.Now > end)
                    {
                        context.ExitThread();
                    }
                };
                timer.Start();
                Application.Run(context);
            }
            return opened;
        }
    }
}
