/*
 * Stores tool window controls in memory, keyed by GUID: AddToolWindow fills the dictionary and
 * GetWindow reads it back.
 */
namespace Telerik.Reporting.VsX
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class ToolWindowsFrameProvider : IToolWindowsFrameProvider, SToolWindowsFrameProvider
    {
        readonly IServiceProvider serviceProvider;

        readonly Dictionary<Guid, Control> toolWindows = new Dictionary<Guid, Control>();

        public ToolWindowsFrameProvider(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        void IToolWindowsFrameProvider.AddToolWindow(Guid guid, Control control)
        {
            // Indexer assignment replaces any control already stored under that GUID rather than
            // throwing.
            this.toolWindows[guid] = control;
        }

        Control IToolWindowsFrameProvider.GetWindow(Guid guid)
        {
            // Throws KeyNotFoundException when nothing was added under this GUID.
            return this.toolWindows[guid];
        }
    }
}
