/*
 * Forms a validation tree: each group holds nested groups and item references, and the subclass
 * records whether it came from an "all" or an "any" element.
 */
using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    internal class Group
    {
        public List<Group> Groups = new List<Group>();
        public List<ValidationItem> Items = new List<ValidationItem>();
    }

    internal class AnyItemGroup : Group
    {
    }

    internal class AllItemsGroup : Group
    {
    }
}
