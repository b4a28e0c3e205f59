/*
 * Base class for the three explorer panes. Each pane shows an empty UserControl as its window,
 * uses bitmap resource 300, and is built with no service provider.
 */
using Microsoft.VisualStudio.Shell;
using System.Windows.Forms;

namespace Telerik.Reporting.VsX
{
    public abstract class ReportToolWindowBase: ToolWindowPane
    {
        readonly Control control;

        public ReportToolWindowBase():base(null)
        {
            control = new UserControl();

            base.BitmapResourceID = 300;
        }
       
        public override IWin32Window Window
        {
            get
            {
                return control;
            }
        }
    }
}
