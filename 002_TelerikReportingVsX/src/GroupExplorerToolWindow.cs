/*
 * Tool window pane captioned "Group Explorer". Its Guid equals
 * Guids.strGuidToolWindowPersistanceGE, and Package creates it with the other explorer panes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace Telerik.Reporting.VsX
{
    [Guid("170C3ED0-3688-4B89-820C-D9B7C768A287")]
    public class GroupExplorerToolWindow:ReportToolWindowBase
    {
        public GroupExplorerToolWindow()
        {            
            this.Caption = "Group Explorer";
        }
    }
}
