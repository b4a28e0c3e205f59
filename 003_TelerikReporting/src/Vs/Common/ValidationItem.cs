/*
 * Holds the id read from an item element inside a validation group.
 */
namespace Telerik.Reporting.Vs.Common
{
    internal class ValidationItem
    {
        public string Id;
    }
}
