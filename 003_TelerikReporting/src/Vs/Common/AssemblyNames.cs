/*
 * Holds a set of assembly names keyed by their full display name, so the same simple name with
 * different versions or keys can be stored side by side. Membership, adding and removal all go
 * through that key, and enumeration returns the stored names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Telerik.Reporting.Vs.Common
{
    internal class AssemblyNames : ICollection<AssemblyName>
    {
        /// <summary>
        /// Keyed by AssemblyName.FullName; the order in which values enumerate is not something
        /// callers can rely on.
        /// </summary>
        private Dictionary<string, AssemblyName> assemblies;

        public int Count { get { return this.assemblies.Count; } }
        public bool IsReadOnly { get { return false; } }

        public AssemblyNames()
        {
            this.assemblies = new Dictionary<string,AssemblyName>();
        }

        /// <summary>
        /// Each stored entry is rebuilt from its display name, not the passed-in object; duplicate
        /// full names in the input make Dictionary.Add throw.
        /// </summary>
        public AssemblyNames(IEnumerable<AssemblyName> assemblyNames)
        {
            this.assemblies = new Dictionary<string, AssemblyName>();
            foreach (AssemblyName assemblyName in assemblyNames)
            {
                string fullName = assemblyName.FullName;
                this.assemblies.Add(fullName, new AssemblyName(fullName));
            }
        }

        public bool Contains(AssemblyName assemblyName)
        {
            return this.assemblies.ContainsKey(assemblyName.FullName);
        }

        /// <summary>
        /// Throws ArgumentException when an entry with the same full name is already stored, unlike
        /// Assemblies.Add, which ignores it.
        /// </summary>
        public void Add(AssemblyName assemblyName)
        {
            this.assemblies.Add(assemblyName.FullName, assemblyName);
        }

        public bool Remove(AssemblyName assemblyName)
        {
            return this.assemblies.Remove(assemblyName.FullName);
        }

        public void CopyTo(AssemblyName[] assemblyNames, int arrayIndex)
        {
            this.assemblies.Values.CopyTo(assemblyNames, arrayIndex);
        }

        public IEnumerator<AssemblyName> GetEnumerator()
        {
            return this.assemblies.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.assemblies.Values.GetEnumerator();
        }

        public void Clear()
        {
            this.assemblies.Clear();
        }
    }
}
