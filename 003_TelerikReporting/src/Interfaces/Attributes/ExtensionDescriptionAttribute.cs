/*
 * Stores a fixed description text and, when applied, copies it unchanged into the extension info's
 * Description.
 */
using System.ComponentModel;
using System.Resources;

namespace Telerik.Reporting.Interfaces.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ExtensionDescriptionAttribute : ExtensionAttribute
    {
        private readonly string description;

        public ExtensionDescriptionAttribute(string description)
        {
            this.description = description;
        }

        public string Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// The localized subclass overrides this to treat the same text as a resource key.
        /// </summary>
        internal override void Apply(IExtensionInfo extInfo)
        {
            extInfo.Description = Description;
        }
    }
}
