/*
 * Sets a named property on a project item through its Properties collection, leaving the item
 * unchanged when the lookup gives null.
 */
namespace Telerik.Reporting.Vs.Common
{
    using System;
    using System.Windows.Forms;
    using EnvDTE;

    internal static class ProjectItemExtensions
    {
        public static void SetPropertyValue(this ProjectItem projectItem, string propertyName, Object value)
        {
            var property = projectItem.Properties.Item(propertyName);
            if (property == null)
            {
                return;
            }
            property.Value = value;
        }

        /// <summary>
        /// Works like the overload above, but a null lookup is written to the tracer with the
        /// property and item names.
        /// </summary>
        public static void SetPropertyValue(this ProjectItem projectItem, ITracer tracer, string propertyName, Object value)
        {
            var property = projectItem.Properties.Item(propertyName);

            if (property == null)
            {
                tracer.LogError("Property {0} is not supported for {1}", propertyName, projectItem.Name);
                return;
            }

            property.Value = value;
        }
    }
}
