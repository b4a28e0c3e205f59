/*
 * Checks how the detector turns setup instances into info objects. The instances are written as
 * state.json files into a per-test temp folder, which Dispose deletes. One full instance shows
 * each field carried through, and a bare one shows which fields fall back to empty strings or
 * null.
 */
namespace Tests.VisualStudioDetection
{
    using System;
    using System.IO;
    using System.Linq;
    using global::VisualStudioDetection;
    using Xunit;

    public class DetectorTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own instances folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "instances-" + Guid.NewGuid().ToString("N"));

        void WriteInstance(string id, string json)
        {
            StandInDetector.WriteInstance(this.folder, id, json);
        }

        public void Dispose()
        {
            if (Directory.Exists(this.folder)) Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ListsInstancesWithTheirDetails()
        {
            WriteInstance("a1b2", "{\"installationName\":\"VisualStudio/17.8.3+34330.188\",\"installationPath\":\"/vs/ent\","
                + "\"product\":{\"id\":\"Microsoft.VisualStudio.Product.Enterprise\"},\"packages\":[{\"id\":\"Web\"},{\"id\":\"Sdk\"}]}");

            var info = new StandInDetector(this.folder).GetVisualStudioInfos().Single();

            Assert.Equal("a1b2", info.InstanceId);
            Assert.Equal("/vs/ent", info.InstallationPath);
            Assert.Equal("VisualStudio/17.8.3+34330.188", info.InstallationName);
            // The Sku is the last dotted part of the product id, here "Enterprise".
            Assert.Equal("Enterprise", info.Sku);
            // Packages keep the order they have in the file.
            Assert.Equal(new[] { "Web", "Sdk" }, info.InstalledPackages);
        }

        [Fact]
        public void MissingDetailsGiveEmptyValuesAndNoInstanceForTheProcessAnEmptyInfo()
        {
            WriteInstance("bare", "{\"installationPath\":\"/vs/bare\"}");
            var detector = new StandInDetector(this.folder);

            var info = detector.GetVisualStudioInfos().Single();

            // With no product and no name, those strings are empty. Missing packages, however,
            // give null rather than an empty array.
            Assert.Equal(string.Empty, info.Sku);
            Assert.Equal(string.Empty, info.InstallationName);
            Assert.Null(info.InstalledPackages);
            // No written instance matches the running test process, so the info for the current
            // process comes back with a null id.
            Assert.Null(detector.GetVisualStudioInfoForCurrentProcess().InstanceId);
        }
    }
}
