/*
 * Wraps an EnvDTE project, exposing its full and unique names, kind, and EnvDTE Properties and
 * ProjectItems collections.
 */
using EnvDTE;
using EnvDTE80;
using VsWebSite;

namespace Telerik.Reporting.Vs.Common
{
    internal interface IEnvDTEProject : IEnvDTEProjectItemBase
    {
        string FullName { get; }
        string UniqueName { get; }
        Properties Properties { get; }
        string Kind { get; }
        ProjectItems ProjectItems { get; }
    }
}
