using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// Collection for MappingRule items
    /// </summary>
    internal class MappingRules : List<MappingRule>
    {

    }
}
