/*
 * Caches assemblies by simple name only. Two AssemblyName values that differ just in version,
 * culture or public key token share one entry, and the later assignment replaces the earlier one.
 * Reading a name that is not cached throws KeyNotFoundException, so check Contains first.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    class AssemblyCache
    {
        private Dictionary<string, Assembly> assemblies;

        public AssemblyCache()
        {
            this.assemblies = new Dictionary<string, Assembly>();
        }

        public bool Contains(AssemblyName assemblyName)
        {
            return this.assemblies.ContainsKey(assemblyName.Name);
        }

        public Assembly this[AssemblyName assemblyName]
        {
            get
            {
                return this.assemblies[assemblyName.Name];
            }
            set
            {
                this.assemblies[assemblyName.Name] = value;
            }
        }
    }
}
