/*
 * Hosts a chain of wizard pages in a resizable dialog with Back, Next, Finish and Cancel buttons.
 * The nested WizardControler owns the active page, swaps it into pageContainer and raises each
 * page's leave and enter events. The form turns button clicks and two registered window messages
 * into controller calls, then refreshes the buttons through UpdateUI. Finish walks every remaining
 * page and closes with OK; any other close goes through OnClosing, where OnCancel may ask the user
 * to confirm. An exception during navigation shows an error, is reported to analytics when
 * available, and closes the form with Abort.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Telerik.Reporting.Interfaces;

namespace Telerik.Reporting.WizardFramework
{
    class WizardLiteForm : Form
    {
        /// <summary>
        /// Null when the provider has no IAnalytics. The uses in this form check for that, and
        /// subclasses that read Analytics need to as well.
        /// </summary>
        private readonly IAnalytics analytics;

        /// <summary>
        /// An unique identifier of the message that is used to request the wizard to refresh it's UI.
        /// Can be used to refresh the wizard from the Finish event.
        /// </summary>
        public static readonly uint WmUpdateUI = RegisterWindowMessage("WmUpdateWizardUi");
        /// <summary>
        /// An unique identifier of the message that is used to navigate the wizard.
        /// </summary>
        public static readonly uint WmNavigate = RegisterWindowMessage("WmNavigateWizard");
        /// <summary>
        /// Navigate forward
        /// </summary>
        public const int NavigateForward = 1;
        /// <summary>
        /// Navigate backward
        /// </summary>
        public const int NavigateBackward = 2;
        /// <summary>
        /// Navigate at the end of the current page using the Finish button.
        /// </summary>
        public const int NavigateEnd = 3;

        /// <summary>
        /// RegisterWindowMessage returns the same id to every caller in the session that registers
        /// the same string, so other code can obtain WmUpdateUI or WmNavigate and post them here
        /// for WndProc to match. WmNavigate's WParam carries one of the Navigate constants.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern uint RegisterWindowMessage(string msg);

        private Label label1;
        private Button back;
        private Button next;
        private Button finish;
        private Button cancel;

        /// <summary>
        /// Created only by the provider constructor. The parameterless one leaves it null, so
        /// loading and navigating need the provider constructor.
        /// </summary>
        private readonly WizardControler controler;

        /// <summary>
        /// Set by ForceClose so that OnClosing skips the cancel step and the confirmation prompt.
        /// Nothing resets it.
        /// </summary>
        private bool forceClose;
        private Panel footerContainer;

        public Panel FooterContainer
        {
            get { return footerContainer; }
        }

        /// <summary>
        /// The first page to show in the wizard.
        /// </summary>
        internal WizardPageBase StartPage
        {
            get { return controler.StartPage; }
            // Must be set before the form loads, because the controller's Start throws while it is
            // null.
            set { controler.StartPage = value; }
        }

        protected bool WarnOnCancel
        {
            get { return warnOnCancel; }
            set { warnOnCancel = value; }
        }

        private bool firstActivate = true;
        private bool warnOnCancel = true;

        internal WizardLiteForm()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
        }

        /// <summary>
        /// this() runs InitializeComponent first, so the buttons exist when the click handlers are
        /// attached. Cancel gets no handler: its DialogResult closes a modal dialog, and that close
        /// runs OnClosing.
        /// </summary>
        public WizardLiteForm(IServiceProvider provider)
            : this()
        {
            // The provider must not be null. A missing service only writes a trace line.
            analytics = (IAnalytics)provider.GetService(typeof(IAnalytics));
            if (analytics == null)
            {
                Trace.WriteLine("Analytics service is not registered.");
            }

            MinimumSize = new Size(500, 450);
            FormBorderStyle = FormBorderStyle.Sizable;

            controler = new WizardControler(this);
            back.Click += Back_Click;
            next.Click += Next_Click;
            finish.Click += Finish_Click;
        }

        /// <summary>
        /// Gets a reference to the analytic service awailable.
        /// </summary>
        protected IAnalytics Analytics
        {
            get
            {
                return analytics;
            }
        }

        internal void ForceClose(DialogResult result)
        {
            forceClose = true;
            Close(result);
        }

        internal void ForceClose(DialogResult result, Exception e)
        {
            ShowUnhandledError(e);
            if (analytics != null)
            {
                analytics.TrackException(e);
            }
            ForceClose(result);
        }

        private void Close(DialogResult result)
        {
            DialogResult = result;
            base.Close();
        }

        /// <summary>
        /// Navigates the wizard to the previous wizard page.
        /// </summary>
        internal void Back()
        {
            // The controller stays on the current page if the page vetoes leaving. UpdateUI runs
            // either way, so the buttons match whichever page is active.
            controler.BackPage();
            UpdateUI();
        }

        /// <summary>
        /// Navigates the wizard to the next page.
        /// </summary>
        internal void Next()
        {
            controler.NextPage();
            UpdateUI();
        }

        /// <summary>
        /// Hook that the controller's Finish calls only after every remaining page has accepted
        /// leaving. Setting e.Cancel here keeps the form open, because Finish_Click checks it
        /// afterwards.
        /// </summary>
        protected virtual void OnFinish(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Cancel stays false unless warnings are on and the user answers No. Answering Yes, or
        /// turning warnings off, lets the close go ahead without a veto.
        /// </summary>
        protected virtual void OnCancel(CancelEventArgs e)
        {
            e.Cancel = warnOnCancel && DialogResult.No == ShowMessage(Resources.CancelWizardMessage, "", MessageBoxButtons.YesNo);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Outside design mode only, Start shows the first page through the controller, and the
            // buttons are set for that page before the form is centered over its parent.
            if (!DesignMode)
            {
                controler.Start();
                UpdateUI();
                CenterToParent();
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            if (firstActivate)
            {
                firstActivate = false;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Forced closes skip this block. Otherwise OnCancel may veto the close, and the
            // buttons are refreshed if it does. If this step throws, the error is shown and the
            // form still closes with Abort.
            if (!forceClose)
            {
                try
                {
                    using (new WaitCursor())
                    {
                        controler.Cancel(e);

                        if (e.Cancel)
                        {
                            UpdateUI();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(Text + ": " + ex);

                    ShowUnhandledError(ex);
                    e.Cancel = false;
                    DialogResult = DialogResult.Abort;
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (analytics != null)
            {
                string name = string.IsNullOrWhiteSpace(this.Name) ? this.GetType().Name : this.Name;
                bool wizardFinished = DialogResult == DialogResult.OK;

                analytics.TrackFeature("Wizard", name);
                analytics.TrackSuccessRate(name, wizardFinished);

                // Any result other than OK, including Abort after an error, also records the page
                // the wizard stopped on.
                if (!wizardFinished)
                {
                    controler.TrackCancel(analytics);
                }
            }
        }

        /// <summary>
        /// Lets a subclass jump forward to the first page the predicate accepts, running the same
        /// leave and enter events as Next. Returns false when a page refuses to be left.
        /// </summary>
        protected bool GoToPage(Func<WizardPageBase, bool> matchPagePredicate)
        {
            return controler.GoToPage(matchPagePredicate);
        }

        #region Wizard Buttons Events

        /// <summary>
        /// Any exception raised while moving between pages is traced and closes the wizard with
        /// Abort instead of escaping the click event.
        /// </summary>
        void Back_Click(object sender, EventArgs e)
        {
            try
            {
                using (new WaitCursor())
                {
                    Back();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(Text + ": " + ex);
                ForceClose(DialogResult.Abort, ex);
            }
        }

        /// <summary>
        /// Uses the same error handling as Back_Click.
        /// </summary>
        void Next_Click(object sender, EventArgs e)
        {
            try
            {
                using (new WaitCursor())
                {
                    Next();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(Text + ": " + ex);
                ForceClose(DialogResult.Abort, ex);
            }
        }

        /// <summary>
        /// When Finish succeeds, the form closes at once with OK and bypasses the cancel prompt.
        /// When a page or OnFinish cancels, the form stays open and the buttons are refreshed,
        /// because the active page may have moved to the page that refused.
        /// </summary>
        private void Finish_Click(object sender, EventArgs e)
        {
            try
            {
                using (new WaitCursor())
                {
                    var args = new CancelEventArgs();
                    controler.Finish(args);
                    if (!args.Cancel)
                    {
                        ForceClose(DialogResult.OK);
                        return;
                    }
                    UpdateUI();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(Text + ": " + ex);
                ForceClose(DialogResult.Abort, ex);
            }
        }
        #endregion

        /// <summary>
        /// Example: on the last page with AllowMoveForward true, Next is disabled because NextPage
        /// is null, Finish is enabled and becomes the Enter key button, and Back depends on
        /// BackPage and AllowMoveBackward. An active page is needed, since NextButtonText reads it.
        /// </summary>
        private void UpdateUI()
        {
            back.Enabled = controler.CanMoveBackward;
            next.Enabled = controler.CanMoveForward;
            next.Text = controler.NextButtonText;

            finish.Enabled = controler.CanFinishNow;
            // On the last page Finish becomes the Enter key button, and Next again elsewhere.
            if (finish.Enabled && !controler.HasMorePages)
            {
                AcceptButton = finish;
            }
            else
            {
                AcceptButton = next;
            }
        }

        internal void ShowUnhandledError(Exception ex)
        {
            Trace.WriteLine(ex);

            ShowError(Resources.ErrorMessage(ex.Message));
        }

        /// <summary>
        /// Differs from ShowUnhandledError only in the heading text placed above the exception
        /// message.
        /// </summary>
        internal void ShowHandledError(Exception ex)
        {
            Trace.WriteLine(ex);

            ShowError(Resources.HandledErrorMessage(ex.Message));
        }

        internal void ShowError(string message)
        {
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal void ShowMessage(string message)
        {
            ShowMessage(message, string.Empty, MessageBoxButtons.OK);
        }

        internal DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(this, message, caption, buttons, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Acts only when the matching button is enabled, so a posted message cannot get past the
        /// state the buttons show. It reuses the click handlers, so errors close the wizard the
        /// same way. Example: WParam 2 runs Back_Click when Back is enabled and otherwise does
        /// nothing.
        /// </summary>
        private void Navigate(int direction)
        {
            switch (direction)
            {
                case WizardLiteForm.NavigateBackward:
                    if (back.Enabled)
                        Back_Click(this, EventArgs.Empty);
                    break;
                case WizardLiteForm.NavigateForward:
                    if (next.Enabled)
                        Next_Click(this, EventArgs.Empty);
                    break;
                case WizardLiteForm.NavigateEnd:
                    if (finish.Enabled)
                        Finish_Click(this, EventArgs.Empty);
                    break;
                default:
                    throw new InvalidOperationException("Invalid navigation: " + direction);
            }
        }

        /// <summary>
        /// The two registered messages are handled here and not passed to the base window
        /// procedure; every other message is.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (WmUpdateUI == m.Msg)
            {
                UpdateUI();
            }
            else if (WmNavigate == m.Msg)
            {
                Navigate((int)m.WParam);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// panel1 holds pageContainer, which fills it and receives the active page, above
        /// footerContainer, which is docked at the bottom and hidden until code shows it. Next
        /// starts as the Enter key button and Cancel as the Escape button. The size and font set at
        /// the end override the designer values above them.
        /// </summary>
        private void InitializeComponent()
        {
            this.pageContainer = new System.Windows.Forms.Panel();
            this.footerContainer = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cancel = new System.Windows.Forms.Button();
            this.finish = new System.Windows.Forms.Button();
            this.next = new System.Windows.Forms.Button();
            this.back = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.pageContainer);
            this.panel1.Controls.Add(this.footerContainer);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(512, 407);
            this.panel1.TabIndex = 0;
            // 
            // pageContainer
            // 
            this.pageContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageContainer.Location = new System.Drawing.Point(0, 0);
            this.pageContainer.Name = "pageContainer";
            this.pageContainer.Size = new System.Drawing.Size(512, 346);
            this.pageContainer.TabIndex = 0;
            // 
            // footerContainer
            // 
            this.footerContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footerContainer.Location = new System.Drawing.Point(0, 346);
            this.footerContainer.Name = "footerContainer";
            this.footerContainer.Size = new System.Drawing.Size(512, 61);
            this.footerContainer.TabIndex = 1;
            this.footerContainer.Visible = false;
            // 
            // cancel
            // 
            this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(432, 419);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 4;
            this.cancel.Text = global::Telerik.Reporting.WizardFramework.StringsWF.GetString("Cancel");
            this.cancel.UseVisualStyleBackColor = true;
            // 
            // finish
            // 
            this.finish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.finish.Location = new System.Drawing.Point(352, 419);
            this.finish.Name = "finish";
            this.finish.Size = new System.Drawing.Size(75, 23);
            this.finish.TabIndex = 2;
            this.finish.Text = global::Telerik.Reporting.WizardFramework.StringsWF.GetString("Finish");
            this.finish.UseVisualStyleBackColor = true;
            // 
            // next
            // 
            this.next.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.next.Location = new System.Drawing.Point(272, 419);
            this.next.Name = "next";
            this.next.Size = new System.Drawing.Size(75, 23);
            this.next.TabIndex = 1;
            this.next.Text = global::Telerik.Reporting.WizardFramework.StringsWF.GetString("Next");
            this.next.UseVisualStyleBackColor = true;
            // 
            // back
            // 
            this.back.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.back.Location = new System.Drawing.Point(196, 419);
            this.back.Name = "back";
            this.back.Size = new System.Drawing.Size(75, 23);
            this.back.TabIndex = 3;
            this.back.Text = global::Telerik.Reporting.WizardFramework.StringsWF.GetString("Back");
            this.back.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 0;
            // 
            // WizardLiteForm
            // 
            this.AcceptButton = this.next;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(512, 454);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.back);
            this.Controls.Add(this.finish);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.next);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardLiteForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.panel1.ResumeLayout(false);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.ResumeLayout(false);

            Size = new Size(850, 622);
            Font = new System.Drawing.Font("Segoe UI", 8f);
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        /// <summary>
        /// Builds error texts. Example: ErrorMessage("disk full") gives the localized
        /// unexpected-error heading, a blank line, then "disk full"; several arguments are joined
        /// with ", ".
        /// </summary>
        static class Resources
        {
            public static string ErrorMessage(params object[] args)
            {
                return string.Format("{0} \n\n{1}", StringsWF.GetString("Unexpected_Error"), string.Join(", ", args));
            }

            public static string HandledErrorMessage(params object[] args)
            {
                return string.Format("{0} \n\n{1}", StringsWF.GetString("Error_Occurred"), string.Join(", ", args));
            }

            public static readonly string CancelWizardMessage = StringsWF.GetString("CancelWizard_Warning");
        }

        /// <summary>
        /// Keeps track of the active page and the chain between pages. A page's BackPage that is not
        /// set is set when the page is reached by moving forward.
        /// </summary>
        class WizardControler
        {
            private WizardLiteForm wizardForm;

            private WizardPageBase startPage;

            /// <summary>
            /// Both move checks require an active page, a linked page in that direction, and the
            /// page's own permission.
            /// </summary>
            internal bool CanMoveForward
            {
                get
                {
                    var page = ActivePage;
                    return page != null && page.NextPage != null && page.AllowMoveForward;
                }
            }

            internal bool CanMoveBackward
            {
                get
                {
                    var page = ActivePage;
                    return page != null && page.BackPage != null && page.AllowMoveBackward;
                }
            }

            /// <summary>
            /// Example: a middle page with AllowFinish false cannot finish even though it allows
            /// moving forward. On the last page, AllowMoveForward alone decides.
            /// </summary>
            internal bool CanFinishNow
            {
                get
                {
                    var page = ActivePage;
                    return page != null && page.AllowMoveForward && (!HasMorePages || page.AllowFinish);
                }
            }

            internal bool HasMorePages
            {
                get
                {
                    var page = ActivePage;
                    return page != null && null != page.NextPage;
                }
            }

            internal WizardPageBase StartPage
            {
                get { return startPage; }
                set { startPage = value; }
            }

            private WizardPageBase activePage;
            /// <summary>
            /// Null and the current page are ignored, so the active page can never be cleared, and
            /// Finish keeps the last shown page in place. Otherwise the old page is removed from
            /// pageContainer and the new one is docked to fill it.
            /// </summary>
            private WizardPageBase ActivePage
            {
                get { return activePage; }
                set
                {
                    if (value == null || value == activePage)
                    {
                        return;
                    }
                    var container = wizardForm.pageContainer;
                    if (activePage != null)
                    {
                        container.Controls.Remove(activePage);
                    }
                    activePage = value;
                    if (activePage != null)
                    {
                        activePage.Dock = DockStyle.Fill;
                        container.Controls.Add(activePage);
                    }
                }
            }

            public string NextButtonText
            {
                // Throws when no page is active, so it is valid only after Start.
                get { return activePage.NextButtonText; }
            }

            internal WizardControler(WizardLiteForm wizardForm)
            {
                this.wizardForm = wizardForm;
            }

            /// <summary>
            /// With no active page yet, NextPage shows startPage directly and raises no leave
            /// event.
            /// </summary>
            internal void Start()
            {
                if (null == startPage)
                {
                    throw new InvalidOperationException("No start page.");
                }

                NextPage();
            }

            internal void BackPage()
            {
                if (ActivePage == null)
                {
                    throw new InvalidOperationException("Cannot go back from nowhere.");
                }

                // A page whose BackPage is null makes this call do nothing.
                var pageToDisplay = ActivePage.BackPage;
                if (pageToDisplay != null)
                {
                    // Leaving backward is announced with false, and a veto keeps the current page.
                    if (null != ActivePage && !ActivePage.RaiseLeavePage(false))
                    {
                        return;
                    }

                    ActivePage = pageToDisplay;
                    pageToDisplay.RaiseEnterPage(false);
                    pageToDisplay.Focus();
                    pageToDisplay.RaiseEnteredPage();
                }
            }

            internal void NextPage()
            {
                var pageToDisplay = startPage;

                if (null != ActivePage)
                {
                    if (!ActivePage.RaiseLeavePage(true))
                    {
                        return;
                    }

                    // A veto from RaiseLeavePage(true) returns before this line, keeping the
                    // current page; a null NextPage then makes the call do nothing.
                    pageToDisplay = ActivePage.NextPage;
                }

                if (null != pageToDisplay)
                {
                    if (null != ActivePage)
                    {
                        // The back link is recorded when moving forward, so Back retraces the path
                        // actually taken, unless the form has linked the page back itself.
                        pageToDisplay.BackPage = pageToDisplay.BackPage ?? ActivePage;
                    }

                    ActivePage = pageToDisplay;
                    ActivePage.RaiseEnterPage(true);
                    ActivePage.Focus();
                    ActivePage.RaiseEnteredPage();
                }
            }

            /// <summary>
            /// Example: active page A links to B, then C, the last page. A leaves, B enters, B
            /// leaves, C enters, C leaves, and then page is null and matches, so OnFinish runs. If
            /// B refuses to leave, B becomes the shown page and Finish reports Cancel without
            /// calling OnFinish. Pages passed this way get EnterPage but neither EnteredPage nor
            /// focus.
            /// </summary>
            internal void Finish(CancelEventArgs e)
            {
                var success = GoToPage((p) => null == p);

                e.Cancel = !success;

                if (success)
                {
                    wizardForm.OnFinish(e);
                }
            }

            internal bool GoToPage(Func<WizardPageBase, bool> matchPagePredicate)
            {
                // Predicates must also accept null, which they receive once the walk passes the
                // last page.
                if (null == ActivePage)
                {
                    throw new InvalidOperationException("No active page.");
                }

                var page = ActivePage;
                while (false == matchPagePredicate(page))
                {
                    if (false == page.RaiseLeavePage(true))
                    {
                        ActivePage = page;
                        return false;
                    }

                    var prevPage = page;
                    page = page.NextPage;
                    if (page != null)
                    {
                        // Unlike NextPage, this always overwrites BackPage with the page just
                        // left.
                        page.BackPage = prevPage;
                        page.RaiseEnterPage(true);
                    }
                }

                if (!object.ReferenceEquals(ActivePage, page))
                {
                    // When the walk ended past the last page, page is null here and the setter
                    // ignores it.
                    ActivePage = page;
                }

                return true;
            }

            internal void TrackCancel(IAnalytics analytics)
            {
                if (null != wizardForm && null != activePage)
                {
                    // Example: a form named MyWizard closed on a page named PageTwo records the
                    // feature "MyWizard [Cancel]" with "PageTwo". This uses Name only, without the
                    // type-name fallback that OnClosed applies.
                    analytics.TrackFeature(wizardForm.Name + " [Cancel]", activePage.Name);
                }
            }

            internal void Cancel(CancelEventArgs e)
            {
                // Routes through the form so that a subclass's OnCancel override decides whether
                // closing goes ahead.
                wizardForm.OnCancel(e);
            }
        }

        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Private, yet read by the nested controller, which places the active page here.
        /// </summary>
        private System.Windows.Forms.Panel pageContainer;
    }
}
