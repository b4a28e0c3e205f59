/*
 * Reads localized strings from the package's VSPackage resources. The constants are resource key
 * names, not the captions themselves.
 */
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;
namespace Telerik.Reporting.VsX {
    internal sealed class Resources {
        private static readonly ResourceManager resourceManager = new ResourceManager( "Telerik.Reporting.VsX.VSPackage" , typeof( Resources )
            .Assembly );
        public const string ReportExplorerCaption = "ReportExplorerCaption";
        public const string DataExplorerCaption = "DataExplorerCaption";
        public const string GroupExplorerCaption = "GroupExplorerCaption";

        private static CultureInfo culture = null;

        public static CultureInfo Culture {
            // While no culture has been set, each read uses the current thread's UI culture.
            get { return culture ?? Thread.CurrentThread.CurrentUICulture; }
            set { culture = value;
            }
        }

        public static string GetString(string name) {
            // ResourceManager.GetString returns null when the key is absent for the culture and
            // its fallbacks.
            return resourceManager.GetString(name , Culture);
        }
    }
}
