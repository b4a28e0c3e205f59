/*
 * Holds an extension's name and copies it into the extension info when applied.
 */
using System.Resources;

namespace Telerik.Reporting.Interfaces.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ExtensionNameAttribute : ExtensionAttribute
    {
        internal const string DeviceInfoFormatKey = "internal_format"; 

        private readonly string name;

        /// <summary>
        /// The name is kept exactly as passed, with no trimming or checks here.
        /// </summary>
        public ExtensionNameAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        internal override void Apply(IExtensionInfo extInfo)
        {
            extInfo.Name = name;
        }
    }
}
