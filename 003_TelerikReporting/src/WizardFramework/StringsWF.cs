using Telerik.Reporting.Interfaces;

namespace Telerik.Reporting.WizardFramework
{
    /// <summary>
    /// The wizard framework's texts: a localized StringsWF.resx when one is installed, else the
    /// embedded defaults.
    /// </summary>
    internal static class StringsWF
    {
        private static readonly StringsResolver resolver = new StringsResolver("StringsWF", "Telerik.Reporting.WizardFramework.StringsWF", typeof(StringsWF));

        public static string GetString(string key)
        {
            return resolver.GetString(key);
        }
    }
}
