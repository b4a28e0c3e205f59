/*
 * Checks VisualStudioInfo with a detector that reads one instance whose installation path is the
 * folder above the test program's folder. It also checks VsServicePackParser on its own. The
 * service pack comes from the part of the installation name's version after the major number, and
 * it falls back to "0" when no instance is found.
 */
namespace Tests.VsPackage
{
    using System;
    using System.IO;
    using Telerik.Reporting.Vs.Common.VisualStudio;
    using Telerik.Reporting.VsX.VisualStudio;
    using Tests.VisualStudioDetection;
    using VisualStudioStandIn;
    using Xunit;

    public class VisualStudioInfoTests
    {
        [Fact]
        public void ServicePackComesFromTheInstallationNameAndPackagesFromTheInstance()
        {
            string folder = Path.Combine(Path.GetTempPath(), "instances-" + Guid.NewGuid().ToString("N"));
            // Removing a trailing '/' makes GetDirectoryName return the parent folder instead of
            // the same folder.
            string programFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            StandInDetector.WriteInstance(folder, "vs17", "{\"installationName\":\"VisualStudio/17.8.3+34330.188\",\"installationPath\":\""
                + Path.GetDirectoryName(programFolder) + "\",\"packages\":[{\"id\":\"Microsoft.VisualStudio.Component.Web\"}]}");

            var info = new VisualStudioInfo(new Shell().Dte.Dte, new VsServicePackParser(), new StandInDetector(folder));

            // From "17.8.3+34330.188" both calls give "8.3", the version after the major number
            // 17.
            Assert.Equal("8.3", info.GetServicePack());
            Assert.Equal("8.3", info.GetServicePackVersion());
            Assert.Equal(new[] { "Microsoft.VisualStudio.Component.Web" }, info.InstalledPackages);
            // A folder with no instances gives "0".
            Assert.Equal("0", new VisualStudioInfo(new Shell().Dte.Dte, new VsServicePackParser(), new StandInDetector(folder + "-none")).GetServicePack());
        }

        [Theory]
        [InlineData("14.0.25420", "25420")]
        [InlineData("25420", "25420")]
        [InlineData("14.0.x", "0")]
        [InlineData(null, "0")]
        public void ServicePackParserTakesTheTrailingNumber(string version, string servicePack)
        {
            // Traced cases: "14.0.25420" gives its last part, 25420. A bare number is returned as
            // it is. A non-numeric last part, or null, gives "0".
            Assert.Equal(servicePack, new VsServicePackParser().GetServicePack(version));
        }
    }
}
