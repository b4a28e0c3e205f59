/*
 * Drives the wizard forms through clicks on their back, next and finish buttons, then checks three
 * things: which buttons are enabled, which page is shown, and the order in which pages are entered
 * and left. A recording page logs its enter and leave calls into a list shared by a chain of
 * pages. Its fields decide what its overrides report about moving forward or finishing. One test
 * instead checks that localized strings come from resource files under the current directory, for
 * whatever culture is set at the moment of the lookup.
 */
namespace Tests.WizardFramework
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;
    using Telerik.Reporting.Interfaces;
    using Telerik.Reporting.UpgradeWizard;
    using Telerik.Reporting.WizardFramework;
    using Xunit;

    public class NavigationTests
    {
        /// <summary>
        /// A page whose permissions are plain fields, so a test can flip them between clicks. All
        /// pages of a chain share one Log, so the tests can assert the order of events across
        /// pages.
        /// </summary>
        class RecordingPage : WizardPageBase
        {
            public bool Forward = true;
            public bool Finish;
            public bool RefuseLeave;
            public List<string> Log;

            public override bool AllowMoveForward { get { return this.Forward; } }

            public override bool AllowFinish { get { return this.Finish; } }

            /// <summary>
            /// Sets Forward and then calls UpdateWizardUI so the enabled buttons are recomputed
            /// while the page stays shown. The test expects next to turn on right after this call.
            /// </summary>
            public void Refresh(bool forward)
            {
                this.Forward = forward;
                this.UpdateWizardUI();
            }

            protected override void OnEnterPage(EnterPageEventArgs e) { this.Log.Add("enter " + this.Name); }

            /// <summary>
            /// The leave is logged before Cancel is set, so a refused leave still shows up in the
            /// log even though the page stays.
            /// </summary>
            protected override void OnLeavePage(LeavePageEventArgs e)
            {
                this.Log.Add("leave " + this.Name);
                e.Cancel = this.RefuseLeave;
            }
        }

        /// <summary>
        /// Links first to second and second to last through NextPage. Last has no NextPage, and the
        /// tests treat that as the end of the wizard.
        /// </summary>
        static RecordingPage[] Chain(List<string> log)
        {
            var pages = new[] { "first", "second", "last" }.Select(name => new RecordingPage { Name = name, Log = log }).ToArray();
            pages[0].NextPage = pages[1];
            pages[1].NextPage = pages[2];
            return pages;
        }

        /// <summary>
        /// Searches child controls recursively by name. Single throws unless exactly one control
        /// matches, so a missing or duplicated button fails the test.
        /// </summary>
        static Button Button(Form form, string name)
        {
            return (Button)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Lists the enabled buttons in back, next, finish order. For example, with only back and
        /// finish enabled the result is "back finish"; with none enabled it is an empty string.
        /// </summary>
        static string Buttons(Form form)
        {
            return string.Join(" ", new[] { "back", "next", "finish" }.Where(b => Button(form, b).Enabled));
        }

        [Fact]
        public void UpgradeWizardStartsOnTheWelcomePageAndTheAnalyzePageAllowsNoMove()
        {
            using (var wizard = new UpgradeWizardForm(new Services()))
            {
                wizard.Show();
                Assert.IsType<WelcomePage>(wizard.Controls.Find("WelcomePage", true).Single());
                Assert.Equal("next", Buttons(wizard));

                Button(wizard, "next").PerformClick();

                // The welcome page is expected to be removed from the form, not just hidden, and
                // the analyze page is expected to leave every button disabled.
                Assert.Empty(wizard.Controls.Find("WelcomePage", true));
                Assert.Single(wizard.Controls.Find("AnalyzePage", true));
                Assert.Equal(string.Empty, Buttons(wizard));
                wizard.ForceClose(DialogResult.Cancel);
            }
        }

        [Fact]
        public void ButtonsFollowThePagesAndARefusedLeaveKeepsThePage()
        {
            var log = new List<string>();
            RecordingPage[] pages = Chain(log);
            RecordingPage second = pages[1];
            // Second refuses forward moves from the start, so on arrival only back should be
            // enabled.
            second.Forward = false;
            using (var wizard = new WizardLiteForm(new Services()) { StartPage = pages[0] })
            {
                wizard.Show();
                Assert.Equal("next", Buttons(wizard));

                Button(wizard, "next").PerformClick();
                Assert.Equal("back", Buttons(wizard));
                second.Refresh(true);
                Assert.Equal("back next", Buttons(wizard));

                // With RefuseLeave set, OnLeavePage cancels the move, so second stays shown and no
                // enter is logged for last.
                second.RefuseLeave = true;
                Button(wizard, "next").PerformClick();
                Assert.Same(second, wizard.Controls.Find("second", true).SingleOrDefault());
                second.RefuseLeave = false;

                Button(wizard, "next").PerformClick();
                // On last, which has no NextPage, finish is expected to be enabled even though its
                // Finish field stays false, and next is expected to be disabled.
                Assert.Equal("back finish", Buttons(wizard));
                Button(wizard, "back").PerformClick();
                Assert.Same(second, wizard.Controls.Find("second", true).SingleOrDefault());
                // "leave second" appears twice: once for the refused click and once for the
                // accepted one. Going back also calls leave on last.
                Assert.Equal(new[] { "enter first", "leave first", "enter second", "leave second", "leave second", "enter last", "leave last", "enter second" }, log);
                wizard.ForceClose(DialogResult.Cancel);
            }
        }

        [Fact]
        public void StringsFollowACultureChosenAfterSomeWereRead()
        {
            string currentDirectory = Directory.GetCurrentDirectory();
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            string folder = Path.Combine(Path.GetTempPath(), "cultures-" + Guid.NewGuid().ToString("N"));
            foreach (string culture in new[] { "en", "de" })
            {
                // Each culture gets its own Resources/<culture>/StringsWF file. Disposing the
                // writer writes the file, so both files exist before the context reads them.
                using (var writer = new ResXResourceWriter(Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "Resources", culture)).FullName, "StringsWF")))
                {
                    writer.AddResource("Next", "Next " + culture);
                }
            }
            try
            {
                Directory.SetCurrentDirectory(folder);
                var context = new LocalizationContext { Culture = "en" };
                Assert.Equal("Next en", context.GetString("StringsWF", "Next"));

                // Changing Culture after a read must change the next lookup, so strings are not
                // tied to the first culture used.
                context.Culture = "de";
                Assert.Equal("Next de", context.GetString("StringsWF", "Next"));
            }
            finally
            {
                // The directory is restored before the delete because Windows will not delete a
                // folder that is a process's current directory. The UI culture is restored too, so
                // later tests start from the same state.
                Directory.SetCurrentDirectory(currentDirectory);
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FinishWalksEveryPageToTheEnd()
        {
            var log = new List<string>();
            RecordingPage[] pages = Chain(log);
            // Only first allows finishing, yet the finish click is expected to enter and leave
            // every page in order before the form closes with OK.
            pages[0].Finish = true;
            using (var wizard = new WizardLiteForm(new Services()) { StartPage = pages[0] })
            {
                wizard.Show();
                Assert.Equal("next finish", Buttons(wizard));

                Button(wizard, "finish").PerformClick();

                Assert.Equal(DialogResult.OK, wizard.DialogResult);
                Assert.Equal(new[] { "enter first", "leave first", "enter second", "leave second", "enter last", "leave last" }, log);
            }
        }
    }
}
