namespace Tests.VsPackage
{
    using System;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Linq;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Telerik.Reporting.VsX;
    using Tests.UpgradeWizard;
    using VisualStudioStandIn;
    using Xunit;

    public class PackageTests
    {
        static string Status(OleMenuCommandService commands, int id)
        {
            MenuCommand command = commands.FindCommand(new CommandID(Guids.guidTelerik_Reporting_VsPackageCmdSet, id));
            int status = command.OleStatus;
            return id + (command.Visible && command.Enabled ? "" : " hidden");
        }

        [Fact]
        public void LoadedPackageOffersItsCommandsAndWindowsAndTracksTheSolution()
        {
            string solution = TestProducts.CopySampleSolution();
            var shell = new Shell();
            shell.UIService.Answer = System.Windows.Forms.DialogResult.OK;

            var package = shell.LoadPackage<Telerik.Reporting.VsX.Package>();
            shell.LeaveZombieState();
            shell.OpenSolution(solution);
            shell.WaitOnUIThread(() => shell.Analytics.Sent.Count > 0);

            var commands = (OleMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));
            Assert.Equal("260 262 263 264", string.Join(" ", new[] { 260, 262, 263, 264 }.Select(id => Status(commands, id))));
            Assert.Equal(new[] { "Data Explorer", "Report Explorer", "Group Explorer" }, shell.ToolWindows.Values.Select(w => w.Caption));
            Assert.Equal("TrackFeature: ReportingComponentUsed: viewer; reference; VS 17.0", shell.Analytics.Sent.Single());

            commands.FindCommand(new CommandID(Guids.guidTelerik_Reporting_VsPackageCmdSet, 264)).Invoke();
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(solution), ".github", "copilot-instructions.md")));
            int canClose;
            ((IVsPackage)package).QueryClose(out canClose);
        }

        [Fact]
        public void WithoutASolutionTheSolutionCommandsHideAndTheWizardSaysSo()
        {
            var shell = new Shell();
            shell.UIService.Answer = System.Windows.Forms.DialogResult.OK;
            var package = shell.LoadPackage<Telerik.Reporting.VsX.Package>();
            var commands = (OleMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));

            Assert.Equal("260 262 hidden 263 264 hidden", string.Join(" ", new[] { 260, 262, 263, 264 }.Select(id => Status(commands, id))));
            commands.FindCommand(new CommandID(Guids.guidTelerik_Reporting_VsPackageCmdSet, 260)).Invoke();
            Assert.Equal("Please open a solution before running this wizard!", shell.UIService.Messages.Single());
        }
    }
}
