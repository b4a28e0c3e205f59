/*
 * Describes one detected installation. Its properties are set only by the five-argument
 * constructor, and the parameterless one leaves every property null.
 */
namespace VisualStudioDetection {
    using System.Collections.Generic;

    public class VisualStudioInfo {
        public VisualStudioInfo()
        { }

        /// <summary>
        /// The argument order differs from the property order: the installation name comes last,
        /// after the package ids, which may be null.
        /// </summary>
        public VisualStudioInfo(
            string instanceId,
            string installationPath,
            string sku,
            IEnumerable<string> installedPackages,
            string instanceInstallationName) {
            this.InstanceId = instanceId;
            this.InstallationName = instanceInstallationName;
            this.InstallationPath = installationPath;
            this.Sku = sku;
            this.InstalledPackages = installedPackages;
        }

        public string InstanceId { get; private set; }

        public string InstallationName { get; private set; }

        public string InstallationPath { get; private set; }

        public string Sku { get; private set; }

        public IEnumerable<string> InstalledPackages { get; private set; }
    }
}
