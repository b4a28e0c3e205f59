/*
 * Describes one section declaration under configSections. Equality and hashing use Name and Type
 * only, so AllowLocation and AllowDefinition never affect whether ConfigFile keeps an existing
 * file element. The list type's copy constructor clones each entry.
 */
using System;
using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    internal class ConfigSection : IEquatable<ConfigSection>
    {
        #region fields
        private string name;
        private string type;
        private string allowLocation;
        private string allowDefinition;
        #endregion

        #region properties
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        public string Type
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
            }
        }

        public string AllowLocation
        {
            get
            {
                return this.allowLocation;
            }

            set
            {
                this.allowLocation = value;
            }
        }

        public string AllowDefinition
        {
            get
            {
                return this.allowDefinition;
            }

            set
            {
                this.allowDefinition = value;
            }
        }
        #endregion

        #region constructors
        public ConfigSection()
        {
        }

        /// <summary>
        /// Copies all four fields, including the two left out of equality, so appended copies keep
        /// allowLocation and allowDefinition.
        /// </summary>
        public ConfigSection(ConfigSection configSection)
        {
            this.type = configSection.type;
            this.name = configSection.name;
            this.allowLocation = configSection.allowLocation;
            this.allowDefinition = configSection.allowDefinition;
        }
        #endregion

        #region methods
        public bool Equals(ConfigSection configSection)
        {
            if (ReferenceEquals(this, configSection))
            {
                return true;
            }

            if (configSection == null)
            {
                return false;
            }

            // Example: {name s, type T, allowLocation false} equals {name s, type T, allowLocation
            // true}, so List.Remove treats them as the same section.
            return ((this.name == configSection.name) && 
                    (this.type == configSection.type));
        }

        public override bool Equals(object objectInstance)
        {
            return this.Equals(objectInstance as ConfigSection);
        }

        /// <summary>
        /// XORs the hashes of the non-empty key fields. Fields outside equality are left out, so
        /// equal sections get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;

            if (!string.IsNullOrEmpty(this.name))
            {
                hashCode ^= this.name.GetHashCode();
            }

            if (!string.IsNullOrEmpty(this.type))
            {
                hashCode ^= this.type.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Prefers Name, falls back to Type, and returns an empty string, never null, when both are
        /// empty.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.name))
            {
                return this.name;
            }

            if (!string.IsNullOrEmpty(this.type))
            {
                return this.type;
            }

            return string.Empty;
        }
        #endregion
    }

    internal class ConfigSections : List<ConfigSection>
    {
        public ConfigSections()
        {
        }

        /// <summary>
        /// Each section is cloned, so removing entries from the new list or editing its items
        /// leaves the source list unchanged.
        /// </summary>
        public ConfigSections(IEnumerable<ConfigSection> configSections)
        {
            foreach (ConfigSection configSection in configSections)
            {
                this.Add(new ConfigSection(configSection));
            }
        }
    }
}
