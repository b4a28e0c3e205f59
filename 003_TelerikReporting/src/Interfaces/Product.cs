using System;

namespace Telerik.Reporting.Interfaces
{
    static class Product
    {
        public const string CurrentVersionName = "Telerik Reporting R1 2018 SP3";
        public const string CurrentVersion = "12.0.18.416";
        public const string Culture = "neutral";
        public const string PublicKeyToken = "a9d7983dfcc261be";
        public const string PublicKey = "0024000004800000940000000602000000240000525341310004000001000100a10210012533a3c6e3d763c2f441b0c11a477ec3db4efb9a748f21eb4755a718515da9d99b0914fc0f0ef10c47fea677210331b100c27ee9402c4457cb2f65f7f05d0982c2baa20dac13e298d7881eb97dfdf1a30834bf48d32b6eafe9143e06932628c349aefde72d08411e5677225d4281dc3b8b8cfb16c233d50adfec4fe3";

        /// <summary>
        /// Every filter name ends with CurrentVersion, so all of them change whenever the version
        /// changes.
        /// </summary>
        public const string ToolboxItemFilter = "Telerik.Reporting." + CurrentVersion;
        public const string ToolboxItemPreventFilter = "Telerik.Reporting.Prevent." + CurrentVersion;

        public const string ToolboxItemFilter_VS = "VS.Telerik.Reporting." + CurrentVersion;
        public const string ToolboxItemFilter_SA = "SA.Telerik.Reporting." + CurrentVersion;
        public const string ToolboxItemFilter_EndUser = "EUD.Telerik.Reporting." + CurrentVersion;

        public const string PublicKeyString = ", PublicKey=" + PublicKey;
        /// <summary>
        /// Starts with a comma so it can follow a type and assembly name to form an
        /// assembly-qualified name.
        /// </summary>
        public const string AssemblyInfo = ", Version=" + CurrentVersion + ", Culture=" + Culture + ", PublicKeyToken=" + PublicKeyToken;

        public const string LatestOpenXmlVersionSuffix = ".2.7.2";

        public static int CopyrightTillYear = DateTime.Now.Year;

        public static string Copyright = string.Format("Copyright Telerik AD © 2006-{0}", CopyrightTillYear);
    }
}
