using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.Reporting.WizardFramework
{
    /// <summary>
    /// A page of the wizard: where it leads, what the wizard's buttons may do on it, and the hooks
    /// that the wizard raises when the page is entered and left.
    /// </summary>
    class WizardPageBase : UserControl
    {
        [Browsable(false)]
        public WizardPageBase NextPage { get; set; }

        [Browsable(false)]
        public WizardPageBase BackPage { get; set; }

        public virtual bool AllowMoveForward
        {
            get { return true; }
        }

        public virtual bool AllowMoveBackward
        {
            get { return true; }
        }

        /// <summary>Whether Finish is offered before the last page.</summary>
        public virtual bool AllowFinish
        {
            get { return false; }
        }

        public virtual string NextButtonText
        {
            get { return StringsWF.GetString("Next"); }
        }

        /// <summary>The wizard that shows the page; null while the page is not shown.</summary>
        protected WizardLiteForm WizardForm
        {
            get { return this.FindForm() as WizardLiteForm; }
        }

        internal void RaiseEnterPage(bool forward)
        {
            this.OnEnterPage(new EnterPageEventArgs(forward));
        }

        internal void RaiseEnteredPage()
        {
            this.OnEnteredPage(EventArgs.Empty);
        }

        /// <summary>False when the page refuses to be left.</summary>
        internal bool RaiseLeavePage(bool forward)
        {
            var e = new LeavePageEventArgs(forward);
            this.OnLeavePage(e);
            return !e.Cancel;
        }

        protected virtual void OnEnterPage(EnterPageEventArgs e)
        {
        }

        protected virtual void OnEnteredPage(EventArgs e)
        {
        }

        protected virtual void OnLeavePage(LeavePageEventArgs e)
        {
        }

        /// <summary>
        /// Asks the wizard to refresh its buttons from the page's Allow* values, through the
        /// wizard's own window message.
        /// </summary>
        protected void UpdateWizardUI()
        {
            WizardLiteForm form = this.WizardForm;
            if (form != null)
            {
                Message message = Message.Create(form.Handle, (int)WizardLiteForm.WmUpdateUI, IntPtr.Zero, IntPtr.Zero);
                form.WindowTarget.OnMessage(ref message);
            }
        }

        protected void ShowError(string message)
        {
            this.WizardForm.ShowError(message);
        }

        protected void ShowError(Exception exception)
        {
            this.WizardForm.ShowHandledError(exception);
        }

        protected void ShowMessage(string message)
        {
            this.WizardForm.ShowMessage(message);
        }
    }
}
