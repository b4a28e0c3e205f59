using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common.VisualStudio
{
    /// <summary>
    /// The running Visual Studio: its version, edition, service pack and installed packages.
    /// </summary>
    internal interface IVisualStudioInfo
    {
        bool IsInDebug { get; }

        string Version { get; }

        string Edition { get; }

        IEnumerable<string> InstalledPackages { get; }

        string GetServicePack();

        string GetServicePackVersion();
    }
}
