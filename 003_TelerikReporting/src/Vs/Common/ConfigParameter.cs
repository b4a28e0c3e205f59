/*
 * Holds one name/value pair from a Parameters element, with equality and hashing on the name
 * alone. The list type's copy constructor clones each item. RenderExtension and SessionProvider
 * each own one of these lists and copy it through that constructor.
 */
using System;
using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    internal class ConfigParameter : IEquatable<ConfigParameter>
    {
        #region fields
        private string name;
        private string value;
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

        public string Value
        {
            get
            {
                return this.value;
            } 
            
            set
            {
                this.value = value;
            }
        }
        #endregion

        #region constructor
        public ConfigParameter()
        {
        }

        public ConfigParameter(ConfigParameter configParameter)
        {
            this.name = configParameter.name;
            this.value = configParameter.value;
        }
        #endregion

        #region methods
        /// <summary>
        /// Two parameters with the same name are equal whatever their values, so Remove or Contains
        /// on a ConfigParameters finds an entry by name only.
        /// </summary>
        public bool Equals(ConfigParameter configParameter)
        {
            if (ReferenceEquals(this, configParameter))
            {
                return true;
            }

            if (configParameter == null)
            {
                return false;
            }

            return (this.name == configParameter.name);
        }

        public override bool Equals(object objectInstance)
        {
            return this.Equals(objectInstance as ConfigParameter);
        }

        public override int GetHashCode()
        {
            // A null name and an empty name share one hash code while comparing unequal, which
            // hashing permits.
            if (string.IsNullOrEmpty(this.name))
            {
                return string.Empty.GetHashCode();
            }

            return this.name.GetHashCode();
        }

        /// <summary>
        /// Returns null when no name has been set.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }
        #endregion
    }

    internal class ConfigParameters : List<ConfigParameter>
    {
        public ConfigParameters()
        {
        }

        /// <summary>
        /// Each item is cloned, so edits to parameters in the new list don't reach the source list.
        /// </summary>
        public ConfigParameters(IEnumerable<ConfigParameter> configParameters)
        {
            foreach (ConfigParameter configParameter in configParameters)
            {
                this.Add(new ConfigParameter(configParameter));
            }
        }
    }
}
