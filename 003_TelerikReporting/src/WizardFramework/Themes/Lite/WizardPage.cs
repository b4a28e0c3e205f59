/*
 * Builds the themed page layout in code: a window-coloured header with a bold title over a
 * description, a one-pixel etched line, and a padded content panel. PageContent and PageControls
 * expose that panel, so derived pages add their controls there.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.Reporting.WizardFramework.Themes.Lite
{
    /// <summary>
    /// The wizard's themed page: a header with the page's title and description above the content
    /// area, which the pages fill through PageControls.
    /// </summary>
    [Designer(typeof(WizardPageDesigner), typeof(IRootDesigner))]
    class WizardPage : WizardPageBase
    {
        private readonly Label titleLabel = new Label { Dock = DockStyle.Top, Height = 24, Padding = new Padding(12, 6, 12, 0) };
        private readonly Label descriptionLabel = new Label { Dock = DockStyle.Top, Height = 40, Padding = new Padding(24, 4, 12, 4) };
        private readonly Panel pageContent = new Panel { Dock = DockStyle.Fill, Padding = new Padding(12) };

        public WizardPage()
        {
            // The bold font is taken from the page's font at construction, so a later change of
            // the page's Font does not restyle the title.
            this.titleLabel.Font = new Font(this.Font, FontStyle.Bold);
            var header = new Panel { Dock = DockStyle.Top, Height = 66, BackColor = SystemColors.Window };
            header.Controls.Add(this.descriptionLabel);
            header.Controls.Add(this.titleLabel);
            // Docked controls are laid out in reverse order of adding. The header, added last,
            // takes the top edge first, the line goes below it, and the Fill panel gets the rest.
            // The same rule puts the title above the description.
            this.Controls.Add(this.pageContent);
            this.Controls.Add(new Label { Dock = DockStyle.Top, Height = 1, BorderStyle = BorderStyle.Fixed3D });
            this.Controls.Add(header);
        }

        [Category("Wizard")]
        public string Title
        {
            get { return this.titleLabel.Text; }
            set { this.titleLabel.Text = value; }
        }

        [Category("Wizard")]
        public string Description
        {
            get { return this.descriptionLabel.Text; }
            set { this.descriptionLabel.Text = value; }
        }

        [Browsable(false)]
        public Control PageContent
        {
            get { return this.pageContent; }
        }

        [Browsable(false)]
        public Control.ControlCollection PageControls
        {
            get { return this.pageContent.Controls; }
        }
    }
}
