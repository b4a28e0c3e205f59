/*
 * Uses the description as a resource key, looked up in the resources that belong to the
 * extension's own type.
 */
using System.ComponentModel;
using System.Resources;

namespace Telerik.Reporting.Interfaces.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ExtensionLocalizedDescriptionAttribute : ExtensionDescriptionAttribute
    {
        public ExtensionLocalizedDescriptionAttribute(string description)
            : base(description) { }

        internal override void Apply(IExtensionInfo extInfo)
        {
            // A ResourceManager built from a type takes that type's full name as its base name and
            // searches that type's assembly. Any lookup exception falls back to the key text
            // itself.
            ResourceManager rManager = new ResourceManager(extInfo.ExtensionType);
            try
            {
                extInfo.Description = rManager.GetString(Description);
            }
            catch (System.Exception)
            {
                extInfo.Description = Description;
            }
        }
    }
}
