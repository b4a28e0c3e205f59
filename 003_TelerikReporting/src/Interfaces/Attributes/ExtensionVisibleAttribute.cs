/*
 * Carries a visibility flag and copies it to the extension info's Visible when applied, so passing
 * false marks the extension as not visible.
 */
using System.Resources;

namespace Telerik.Reporting.Interfaces.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ExtensionVisibleAttribute : ExtensionAttribute
    {
        private readonly bool visible = true;

        public ExtensionVisibleAttribute(bool visible)
        {
            this.visible = visible;
        }

        public bool Visible
        {
            get
            {
                return this.visible;
            }
        }

        internal override void Apply(IExtensionInfo extInfo)
        {
            extInfo.Visible = visible;
        }
    }
}
