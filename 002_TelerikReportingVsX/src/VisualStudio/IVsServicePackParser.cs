namespace Telerik.Reporting.VsX.VisualStudio
{
    /// <summary>
    /// Reads the service pack number from a Visual Studio version text.
    /// </summary>
    internal interface IVsServicePackParser
    {
        string GetServicePack(string version);
    }
}
