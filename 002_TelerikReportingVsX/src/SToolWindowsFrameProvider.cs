namespace Telerik.Reporting.VsX
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The service type under which the tool windows' frame provider is registered.
    /// </summary>
    [Guid("5E2A9C1B-7D43-4F0E-9A61-3B8C2D7E4F15")]
    public interface SToolWindowsFrameProvider
    {
    }
}
