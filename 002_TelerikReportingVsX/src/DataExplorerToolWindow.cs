/*
 * Tool window pane captioned "Data Explorer". Its Guid has the same value as
 * Guids.strGuidToolWindowPersistanceDE, and Package creates it once the shell leaves the zombie
 * state.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace Telerik.Reporting.VsX
{
    [Guid("9B76FF0F-3178-4217-A701-4401DB6D6A0F")]    
    public class DataExplorerToolWindow:ReportToolWindowBase
    {
        public DataExplorerToolWindow()
        {                        
            this.Caption = "Data Explorer";                        
        }        
    }
}
