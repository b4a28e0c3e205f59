/*
 * Keeps an ordered list of assembly names in which no two entries share a simple name, so version,
 * culture and key are ignored when matching. Add and AddRange drop any name already present, and
 * IndexOf, Contains and Remove all find entries through the same linear search on the Name
 * property.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// Entries keep insertion order; the first entry added for a simple name wins.
    /// </summary>
    internal class Assemblies : IEnumerable<AssemblyName>
    {
        private List<AssemblyName> container = new List<AssemblyName>();

        public int Count
        {
            get
            {
                return this.container.Count;
            }
        }

        public AssemblyName this[int index]
        {
            get
            {
                return this.container[index];
            }
        }

        public AssemblyName[] ToArray()
        {
            return this.container.ToArray();
        }

        /// <summary>
        /// Adding Foo 1.0 and then Foo 2.0 keeps only Foo 1.0, because IndexOf matches on the
        /// simple name alone.
        /// </summary>
        public void Add(AssemblyName assemblyName)
        {
            int indexOf = IndexOf(assemblyName);
            if (indexOf < 0)
            {
                this.container.Add(assemblyName);
            }
        }

        public void AddRange(IEnumerable<AssemblyName> items)
        {
            foreach (AssemblyName assemblyName in items)
                Add(assemblyName);
        }

        /// <summary>
        /// Linear scan that returns the position of the first entry whose simple name equals the
        /// argument's, or -1 when none does.
        /// </summary>
        public int IndexOf(AssemblyName assemblyName)
        {
            for (int i = 0; i < this.container.Count; i++)
            {
                if (assemblyName.Name == this.container[i].Name)
                {
                    return i;
                }
            }
            return -1;
        }

        public void Remove(AssemblyName assemblyName)
        {
            int index = IndexOf(assemblyName);
            if (index > -1)
            {
                this.container.RemoveAt(index);
            }
        }

        public bool Contains(AssemblyName assemblyName)
        {
            return IndexOf(assemblyName) > -1;
        }

        /// <summary>
        /// Produces simple names only, joined in list order, e.g. "A, B"; an empty list gives an
        /// empty string.
        /// </summary>
        public override string ToString()
        {
            string[] assemblyNames = new string[this.container.Count];
            for (int i = 0; i < this.container.Count; i++)
            {
                assemblyNames[i] = this.container[i].Name;
            }

            return string.Join(", ", assemblyNames);
        }

        public void Clear()
        {
            this.container.Clear();
        }

        #region IEnumerable<AssemblyName> Members

        IEnumerator<AssemblyName> IEnumerable<AssemblyName>.GetEnumerator()
        {
            return this.container.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The non-generic enumerator goes through the generic one, so both walk the same
        /// underlying list.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<AssemblyName>)this).GetEnumerator();
        }

        #endregion
    }
}
