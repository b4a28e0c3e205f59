/*
 * Supplies direction flags for wizard page enter and leave events, and a designer that lets
 * WizardPage content be edited at design time. The designer turns on design mode for the inner
 * PageContent control and sends every toolbox item dropped on the page into it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Telerik.Reporting.WizardFramework.Themes.Lite;

namespace Telerik.Reporting.WizardFramework
{
    class EnterPageEventArgs : EventArgs
    {
        public bool Forward { get; private set; }

        public EnterPageEventArgs(bool forward)
        {
            Forward = forward;
        }
    }

    /// <summary>
    /// Setting Cancel keeps the wizard on the page that is being left.
    /// </summary>
    class LeavePageEventArgs : CancelEventArgs
    {
        public bool Forward { get; private set; }

        public LeavePageEventArgs(bool forward)
        {
            Forward = forward;
        }
    }

    class WizardPageDesigner : DocumentDesigner
    {
        IDesignerHost host;

        private WizardPage WizardPage
        {
            get { return (WizardPage)Component; }
        }

        private Control PageContent
        {
            get { return WizardPage.PageContent; }
        }


        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            host = (IDesignerHost)GetService(typeof(IDesignerHost));

            // Exposes the inner PageContent control to the designer under the name "PageContent",
            // so it can be selected and filled.
            EnableDesignMode(PageContent, "PageContent");
        }

        /// <summary>
        /// Creates the tool through PageContent's designer, ignoring the drop position and size.
        /// Returning null adds no component to the page itself. This relies on host having been set
        /// in Initialize.
        /// </summary>
        protected override IComponent[] CreateToolCore(System.Drawing.Design.ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize)
        {
            var designer = (ParentControlDesigner)host.GetDesigner(PageContent);
            ParentControlDesigner.InvokeCreateTool(designer, tool);
            return null;
        }
    }
}
