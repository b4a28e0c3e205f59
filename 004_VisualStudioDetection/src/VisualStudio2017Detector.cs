/*
 * Reads installations through the setup configuration COM API and maps each one to a
 * VisualStudioInfo. Both public methods first get the configuration object. If its COM class is
 * not registered, they stop early and return an empty list or null. Otherwise GetVisualStudioInfo
 * copies each instance's id, path, SKU, name and package ids, using empty strings or null where
 * data is missing.
 */
namespace VisualStudioDetection {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Microsoft.VisualStudio.Setup.Configuration;

    public partial class VisualStudio2017Detector : IVisualStudio2017Detector {
        /// <summary>
        /// Class-not-registered HRESULT, which GetSetupConfiguration treats as no setup
        /// configuration and turns into a null result.
        /// </summary>
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);
        /// <summary>
        /// HRESULT returned when no instance hosts the current process.
        /// </summary>
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const string SkuDelimiterSymbol = ".";

        public IList<VisualStudioInfo> GetVisualStudioInfos() {
            var setupConfiguration = this.GetSetupConfiguration();
            if (setupConfiguration == null) {
                return new List<VisualStudioInfo>();
            }
            var enumInstances = setupConfiguration.EnumAllInstances();
            int instancesCount;
            // Each Next call fetches one instance, so the buffer has one element and only index 0
            // is read.
            var batchCount = 1;
            var instancesByBatches = new ISetupInstance[batchCount];
            var vsInfos = new List<VisualStudioInfo>();
            // Next reports zero fetched once the enumeration is exhausted, which ends the loop;
            // with no instances the list stays empty.
            do {
                enumInstances.Next(batchCount, instancesByBatches, out instancesCount);
                if (0 < instancesCount) {
                    var vsInfo = this.GetVisualStudioInfo(instancesByBatches[0]);
                    vsInfos.Add(vsInfo);
                }
            } while (0 < instancesCount);

            return vsInfos;
        }

        public VisualStudioInfo GetVisualStudioInfoForCurrentProcess() {
            var setupConfiguration = this.GetSetupConfiguration();
            if (setupConfiguration == null) {
                return null;
            }

            ISetupInstance instance;
            try {
                instance = setupConfiguration.GetInstanceForCurrentProcess();
            } catch (COMException ex) when (ex.ErrorCode == E_NOTFOUND) {
                instance = null;
            }
            // When no instance hosts the process, this returns an empty VisualStudioInfo with
            // every property null, unlike the null returned when the configuration is unavailable.
            return this.GetVisualStudioInfo(instance);
        }

        /// <summary>
        /// Other COM errors propagate, and the cast throws if the object does not implement
        /// ISetupConfiguration2.
        /// </summary>
        private ISetupConfiguration2 GetSetupConfiguration() {
            ISetupConfiguration setupConfiguration = null;
            try {
                setupConfiguration = this.InstantiateSetupConfiguration();
            } catch (COMException ex) when (ex.ErrorCode == REGDB_E_CLASSNOTREG) {
                return null;
            }

            return (ISetupConfiguration2)setupConfiguration;
        }

        private VisualStudioInfo GetVisualStudioInfo(ISetupInstance instance) {
            if (instance == null) {
                return new VisualStudioInfo();
            }

            var instance2 = (ISetupInstance2)instance;
            string id = instance2.GetInstanceId();
            string path = instance2.GetInstallationPath();
            var name = instance2.GetInstallationName();
            var productReference = instance2.GetProduct();
            var sku = productReference == null ? string.Empty : this.GetSku(productReference);
            if (name == null) {
                name = string.Empty;
            }

            var packages = instance2.GetPackages();
            if (packages == null) {
                return new VisualStudioInfo(id, path, sku, null, name);
            }

            // Null package references are skipped, and the remaining ids are copied into a list
            // here.
            var vsPackages = packages.Where(p => p != null).Select(p => p.GetId()).ToList();
            return new VisualStudioInfo(id, path, sku, vsPackages, name);
        }

        private string GetSku(ISetupPackageReference product) {
            string productId = product.GetId();
            // For a product id such as A.B.Pro the last dot is at index 3, which gives Pro; with
            // no dot LastIndexOf returns -1 and the whole id is kept.
            int lastIndexOfSymbol = productId.LastIndexOf(SkuDelimiterSymbol, StringComparison.InvariantCulture);
            return productId.Substring(lastIndexOfSymbol + 1);
        }
    }
}
