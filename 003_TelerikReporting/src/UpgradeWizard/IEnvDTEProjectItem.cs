/*
 * Extends the base item wrapper with its list of files, a file count and deletion.
 */
using EnvDTE;
using System.Collections.Generic;
using Telerik.Reporting.UpgradeWizard.Engine;

namespace Telerik.Reporting.UpgradeWizard
{
    internal interface IEnvDTEProjectItem : Vs.Common.IEnvDTEProjectItemBase
    {
        IList<string> Files { get; }
        int FileCount { get; }
        void Delete();
    }
}
