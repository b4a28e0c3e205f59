/*
 * Holds a component's top-level validation groups, one for each child of its validation element.
 */
using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    internal class ValidationRules
    {
        public List<Group> ItemGroups = new List<Group>();
    }
}
