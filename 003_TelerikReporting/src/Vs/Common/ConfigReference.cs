/*
 * Represents one add or remove element under assemblies. Equality uses both its action and its
 * assembly, and ConfigFile relies on that equality to decide which file elements to keep. The list
 * type's copy constructor clones each entry.
 */
using System;
using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    internal class ConfigReference : IEquatable<ConfigReference>
    {
        #region fields
        private string action;
        private string assembly;
        #endregion 

        #region properties
        public string Action
        {
            get
            {
                return this.action;
            }

            set
            {
                this.action = value;
            }
        }

        public string Assembly
        {
            get
            {
                return this.assembly;
            }

            set
            {
                this.assembly = value;
            }
        }
        #endregion 

        #region constructors
        public ConfigReference()
        {
        }

        public ConfigReference(ConfigReference configReference)
        {
            this.action = configReference.action;
            this.assembly = configReference.assembly;
        }
        #endregion 

        #region methods
        public bool Equals(ConfigReference configReference)
        {
            if (ReferenceEquals(this, configReference))
            {
                return true;
            }

            if (configReference == null)
            {
                return false;
            }

            // Both fields count, so add X and remove X are distinct entries. A remove element is
            // matched only by a list entry whose Action is also remove.
            return ((this.action == configReference.action) && (this.assembly == configReference.assembly));                
        }

        public override bool Equals(object objectInstance)
        {
            return this.Equals(objectInstance as ConfigReference);
        }

        /// <summary>
        /// XORs the hashes of the non-empty fields, and a null or empty field adds 0. Equal
        /// instances have equal fields, so they always get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            
            if (!string.IsNullOrEmpty(this.action))
            {
                hashCode ^= this.action.GetHashCode();
            }
            
            if (!string.IsNullOrEmpty(this.assembly))
            {
                hashCode ^= this.assembly.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Returns null when no assembly has been set.
        /// </summary>
        public override string ToString()
        {
            return this.assembly;
        }
        #endregion
    }

    internal class ConfigReferences : List<ConfigReference>
    {
        public ConfigReferences()
        {
        }

        /// <summary>
        /// Each entry is cloned through the ConfigReference copy constructor, giving a list whose
        /// items are independent of the source.
        /// </summary>
        public ConfigReferences(IEnumerable<ConfigReference> configReferences)
        {
            foreach (ConfigReference configReference in configReferences)
            {
                this.Add(new ConfigReference(configReference));
            }
        }
    }
}
