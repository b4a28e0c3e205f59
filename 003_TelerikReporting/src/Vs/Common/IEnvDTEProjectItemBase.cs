/*
 * Shared base for EnvDTE wrappers: a name, saved state and save to a file.
 */
using System.Resources;
using EnvDTE;

namespace Telerik.Reporting.Vs.Common
{
    interface IEnvDTEProjectItemBase
    {
        string Name { get; }
        bool Saved { get; }
        void Save(string fileName);
    }
}
