// Stand-in for the Visual Studio installer's setup configuration COM server, which cannot run
// here (there is no COM under Mono). It answers the interop interfaces that the detection
// library calls over instance descriptions in a folder: one <instance id>/state.json per
// instance, as the installer keeps them. Members that nothing calls throw.
namespace SetupConfigurationStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using Microsoft.VisualStudio.Setup.Configuration;

    public class SetupConfigurationStandIn : ISetupConfiguration2
    {
        readonly string instancesFolder;

        public SetupConfigurationStandIn(string instancesFolder)
        {
            this.instancesFolder = instancesFolder;
        }

        public IEnumSetupInstances EnumAllInstances()
        {
            return new InstanceEnumerator(this.ReadInstances());
        }

        /// <summary>
        /// The instance whose installation folder holds the running program; without one it fails
        /// with the not-found error (E_NOTFOUND), as the installer's server does.
        /// </summary>
        public ISetupInstance GetInstanceForCurrentProcess()
        {
            string programFolder = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            return this.ReadInstances().FirstOrDefault(i => !string.IsNullOrEmpty(i.GetInstallationPath())
                && programFolder.StartsWith(Path.GetFullPath(i.GetInstallationPath()).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                ?? throw new System.Runtime.InteropServices.COMException("No instance holds this process.", unchecked((int)0x80070490));
        }

        List<SetupInstance> ReadInstances()
        {
            var serializer = new DataContractJsonSerializer(typeof(InstanceState));
            var instances = new List<SetupInstance>();
            if (!Directory.Exists(this.instancesFolder))
            {
                return instances;
            }
            foreach (string folder in Directory.GetDirectories(this.instancesFolder).OrderBy(f => f, StringComparer.Ordinal))
            {
                string stateFile = Path.Combine(folder, "state.json");
                if (File.Exists(stateFile))
                {
                    using (var stream = File.OpenRead(stateFile))
                    {
                        instances.Add(new SetupInstance(Path.GetFileName(folder), (InstanceState)serializer.ReadObject(stream)));
                    }
                }
            }
            return instances;
        }

        /// <summary>
        /// Throws here; the installer's server enumerates the complete, launchable instances, fewer
        /// than EnumAllInstances gives.
        /// </summary>
        public IEnumSetupInstances EnumInstances() { throw new NotImplementedException(); }

        /// <summary>
        /// Throws here; the installer's server returns the instance whose installation folder holds
        /// the given path.
        /// </summary>
        public ISetupInstance GetInstanceForPath(string path) { throw new NotImplementedException(); }

        [DataContract]
        class InstanceState
        {
            [DataMember(Name = "installationName")] public string InstallationName;
            [DataMember(Name = "installationPath")] public string InstallationPath;
            [DataMember(Name = "product")] public PackageState Product;
            [DataMember(Name = "packages")] public List<PackageState> Packages;
        }

        [DataContract]
        class PackageState
        {
            [DataMember(Name = "id")] public string Id;
        }

        class InstanceEnumerator : IEnumSetupInstances
        {
            readonly List<SetupInstance> instances;
            int position;

            public InstanceEnumerator(List<SetupInstance> instances)
            {
                this.instances = instances;
            }

            public void Next(int celt, ISetupInstance[] rgelt, out int pceltFetched)
            {
                pceltFetched = 0;
                while (pceltFetched < celt && this.position < this.instances.Count)
                {
                    rgelt[pceltFetched++] = this.instances[this.position++];
                }
            }

            public void Skip(int celt) { throw new NotImplementedException(); }

            public void Reset() { throw new NotImplementedException(); }

            public IEnumSetupInstances Clone() { throw new NotImplementedException(); }
        }

        class SetupInstance : ISetupInstance2
        {
            readonly string id;
            readonly InstanceState state;

            public SetupInstance(string id, InstanceState state)
            {
                this.id = id;
                this.state = state;
            }

            public string GetInstanceId() { return this.id; }

            public string GetInstallationPath() { return this.state.InstallationPath; }

            public string GetInstallationName() { return this.state.InstallationName; }

            public ISetupPackageReference GetProduct()
            {
                return this.state.Product == null ? null : new PackageReference(this.state.Product.Id);
            }

            public ISetupPackageReference[] GetPackages()
            {
                return this.state.Packages?.Select(p => p == null ? null : (ISetupPackageReference)new PackageReference(p.Id)).ToArray();
            }

            public FILETIME GetInstallDate() { throw new NotImplementedException(); }
            public string GetInstallationVersion() { throw new NotImplementedException(); }
            public string GetDisplayName(int lcid = 0) { throw new NotImplementedException(); }
            public string GetDescription(int lcid = 0) { throw new NotImplementedException(); }
            public string ResolvePath(string pwszRelativePath = null) { throw new NotImplementedException(); }
            public Microsoft.VisualStudio.Setup.Configuration.InstanceState GetState() { throw new NotImplementedException(); }
            public string GetProductPath() { throw new NotImplementedException(); }
            public ISetupErrorState GetErrors() { throw new NotImplementedException(); }
            public bool IsLaunchable() { throw new NotImplementedException(); }
            public bool IsComplete() { throw new NotImplementedException(); }
            public ISetupPropertyStore GetProperties() { throw new NotImplementedException(); }
            public string GetEnginePath() { throw new NotImplementedException(); }
        }

        class PackageReference : ISetupPackageReference
        {
            readonly string id;

            public PackageReference(string id)
            {
                this.id = id;
            }

            public string GetId() { return this.id; }

            public string GetVersion() { throw new NotImplementedException(); }
            public string GetChip() { throw new NotImplementedException(); }
            public string GetLanguage() { throw new NotImplementedException(); }
            public string GetBranch() { throw new NotImplementedException(); }
            public new string GetType() { throw new NotImplementedException(); }
            public string GetUniqueId() { throw new NotImplementedException(); }
            public bool GetIsExtension() { throw new NotImplementedException(); }
        }
    }
}
