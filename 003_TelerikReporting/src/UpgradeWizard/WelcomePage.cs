/*
 * Builds the wizard's first page: a fixed explanatory label and a check box that mirrors the
 * auto-start setting of the IAutoStartService from the context. The check box writes to that
 * service each time it changes, so the page needs no separate save step.
 */
using System.Windows.Forms;
using Telerik.Reporting.UpgradeWizard.Engine;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;

namespace Telerik.Reporting.UpgradeWizard
{
    /// <summary>
    /// The first page: what the wizard does, and whether it starts by itself when a solution with
    /// older references is opened (the setting that the host keeps).
    /// </summary>
    internal class WelcomePage : UpgradeWizardPage
    {
        private readonly CheckBox autoStartCheckBox;

        public WelcomePage(UpgradeContext context)
            : base(context)
        {
            this.Name = "WelcomePage";
            this.Title = "Welcome to the Upgrade Wizard";
            this.Description = "This wizard upgrades the references of the current solution's projects to a newer installed version.";
            var textLabel = new Label
            {
                Dock = DockStyle.Top,
                Height = 60,
                Text = "The wizard analyzes the solution, lets you choose the version and the projects to upgrade, "
                    + "makes a backup copy if you want one, upgrades the project references, configuration files, "
                    + "web pages and resources, and writes a log of what it did. Click Next to start.",
            };
            this.autoStartCheckBox = new CheckBox
            {
                Dock = DockStyle.Top,
                Height = 24,
                Text = "Start this wizard automatically when a solution with older references is opened",
            };
            // When the context has no auto-start service, the check box is hidden and never wired,
            // and the page shows only the text.
            var autoStart = (IAutoStartService)context.GetService(typeof(IAutoStartService));
            this.autoStartCheckBox.Visible = autoStart != null;
            if (autoStart != null)
            {
                // The initial value is set before the handler is attached, so loading the setting
                // does not write it back.
                this.autoStartCheckBox.Checked = autoStart.AutoStartEnabled;
                // Each toggle writes straight to the service, even if the wizard is later
                // cancelled.
                this.autoStartCheckBox.CheckedChanged += (sender, e) => autoStart.AutoStartEnabled = this.autoStartCheckBox.Checked;
            }
            // Both controls are docked to the top, so the order in which they are added decides
            // how they stack.
            this.PageControls.Add(this.autoStartCheckBox);
            this.PageControls.Add(textLabel);
        }
    }
}
