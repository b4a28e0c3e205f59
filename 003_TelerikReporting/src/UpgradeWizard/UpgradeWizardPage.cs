using System.ComponentModel;
using Telerik.Reporting.UpgradeWizard.Engine;

namespace Telerik.Reporting.UpgradeWizard
{
    class UpgradeWizardPage : WizardFramework.Themes.Lite.WizardPage
    {
        UpgradeContext context;
        private IContainer components = null;

        #region Construction
        /// <summary>
        /// Leaves Context null, so derived pages that read Context must be built with the
        /// constructor that takes an UpgradeContext.
        /// </summary>
        protected UpgradeWizardPage()
        {
            this.InitializeComponent();
        }

        protected UpgradeWizardPage(UpgradeContext context)
        {
            this.InitializeComponent();
            this.context = context;
        }
        #endregion

        protected UpgradeContext Context
        {
            get { return this.context; }
        }

        protected override void Dispose(bool disposing)
        {
            // components is only non-null if designer code creates it, and base disposal runs
            // either way.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UpgradeWizardPage
            // 
            this.Name = "UpgradeWizardPage";
            this.ResumeLayout(false);

        }
    }
}
