using System.Collections.Generic;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// The child items of a container.
    /// </summary>
    internal class UpgradeItems : List<IUpgradeItem>
    {
    }
}
