/*
 * IProject is an upgrade item with a target framework version; IUpgradableProject wraps an EnvDTE
 * project and lists its upgrade items.
 */
using System.Collections.Generic;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine.Interfaces
{
    interface IProject : IUpgradeItem
    {
        System.Version TargetFrameworkVersion { get; }
    }

    internal interface IUpgradableProject : Vs.Common.IEnvDTEProject, Vs.Common.IEnvDTEProjectItemBase
    {
        IEnumerable<IUpgradeItem> GetItems();
    }
}
