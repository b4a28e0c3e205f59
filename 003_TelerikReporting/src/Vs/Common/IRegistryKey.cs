/*
 * Abstracts a registry key: subkey names, opening subkeys as further IRegistryKey wrappers,
 * reading values with optional defaults, and closing.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace Telerik.Reporting.Vs.Common
{
    interface IRegistryKey
    {
        IEnumerable<string> GetSubKeyNames();
        IRegistryKey OpenSubKey(string name);
        string Name { get;set; }
        object GetValue(string name);
        object GetValue(string name, object defaultValue);
        void Close();
    }
}
