/*
 * Adapts a Microsoft.Win32 RegistryKey to IRegistryKey by forwarding every call to the wrapped
 * key. Opened subkeys come back wrapped in a new RegKey, which the caller closes through Close.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// IRegistryKey over a registry key of the machine.
    /// </summary>
    internal class RegKey : IRegistryKey
    {
        private readonly RegistryKey key;

        public RegKey(RegistryKey key)
        {
            this.key = key;
            // Name is copied once here; setting it later changes only this wrapper, not the
            // registry key.
            this.Name = key.Name;
        }

        public string Name { get; set; }

        public IEnumerable<string> GetSubKeyNames()
        {
            return this.key.GetSubKeyNames();
        }

        /// <summary>Null when the subkey does not exist.</summary>
        public IRegistryKey OpenSubKey(string name)
        {
            RegistryKey subKey = this.key.OpenSubKey(name);
            return subKey == null ? null : new RegKey(subKey);
        }

        public object GetValue(string name)
        {
            return this.key.GetValue(name);
        }

        public object GetValue(string name, object defaultValue)
        {
            // defaultValue is returned when no value of that name exists.
            return this.key.GetValue(name, defaultValue);
        }

        public void Close()
        {
            this.key.Close();
        }
    }
}
