/*
 * Contract for registering WinForms tool window controls and fetching them back by GUID.
 */
namespace Telerik.Reporting.VsX
{
    using System;
    using System.Windows.Forms;

    public interface IToolWindowsFrameProvider
    {
        Control GetWindow(Guid guid);

        void AddToolWindow(Guid guid, Control control);
    }
}
