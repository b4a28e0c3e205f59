/*
 * Holds the GUIDs of the package, its command set and its three explorer tool windows, each as a
 * string constant and as a parsed Guid.
 */
using System;

namespace Telerik.Reporting.VsX {
    internal class Guids {
        /// <summary>
        /// Kept as a const string because Package passes it to its Guid attribute, and attribute
        /// arguments must be compile-time constants.
        /// </summary>
        public const string Telerik_Reporting_VsPackagePkg = "EF758E88-9A91-4c54-87EA-D6E1542BE262";

        public static readonly Guid guidTelerik_Reporting_VsPackagePkg = new Guid(Telerik_Reporting_VsPackagePkg);
        public static readonly Guid guidTelerik_Reporting_VsPackageCmdSet = new Guid("99C853EC-5A56-4e7b-B3EB-0F74179B888E");

        /// <summary>
        /// These three strings have the same values as the Guid attributes on
        /// ReportExplorerToolWindow, DataExplorerToolWindow and GroupExplorerToolWindow.
        /// </summary>
        public const string strGuidToolWindowPersistanceRE = "08B9C97A-85B6-4ae3-BBB5-345B316879AE";
        public const string strGuidToolWindowPersistanceDE = "9B76FF0F-3178-4217-A701-4401DB6D6A0F";        
        public const string strGuidToolWindowPersistanceGE = "170C3ED0-3688-4B89-820C-D9B7C768A287";

        public static Guid guidToolWindowPersistanceRE = new Guid(strGuidToolWindowPersistanceRE);
        public static Guid guidToolWindowPersistanceDE = new Guid(strGuidToolWindowPersistanceDE);
        public static Guid guidToolWindowPersistanceGE = new Guid(strGuidToolWindowPersistanceGE);       
    }
}
