/*
 * Tool window pane captioned "Report Explorer". Its Guid equals
 * Guids.strGuidToolWindowPersistanceRE, and Package creates it alongside the other explorer panes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace Telerik.Reporting.VsX
{
    [Guid("08B9C97A-85B6-4ae3-BBB5-345B316879AE")]    
    public class ReportExplorerToolWindow:ReportToolWindowBase
    {
        public ReportExplorerToolWindow()
        {                                   
            this.Caption = "Report Explorer";                            
        }
        
    }
}
