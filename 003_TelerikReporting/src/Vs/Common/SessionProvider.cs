/*
 * Models one Provider element of the session-state section with its nested parameters. Equality
 * and hashing use Name and Type only, and that is the key ConfigFile merges Provider elements on.
 * The copy constructor also clones the parameter list.
 */
using System;
using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    internal class SessionProvider : IEquatable<SessionProvider>
    {
        #region fields
        private string name;
        private string type;
        /// <summary>
        /// Created by both constructors and never null. It is read-only, so callers edit its
        /// contents in place.
        /// </summary>
        private ConfigParameters providerParameters;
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

        public ConfigParameters ProviderParameters
        {
            get
			{
                return this.providerParameters;
            }
        }
        #endregion

        #region constructors
        public SessionProvider()
        {
            this.providerParameters = new ConfigParameters();
        }

        public SessionProvider(SessionProvider sessionProvider)
        {
            this.name = sessionProvider.name;
            this.type = sessionProvider.type;
            // The parameters are cloned along with the provider, so the copy and the original
            // don't share a list.
            this.providerParameters = new ConfigParameters(sessionProvider.providerParameters);
        }
        #endregion

        #region methods
        public bool Equals(SessionProvider sessionProvider)
        {
            if (ReferenceEquals(this, sessionProvider))
            {
                return true;
            }

            if (sessionProvider == null)
            {
                return false;
            }

            // Parameters are left out. A provider whose parameters changed in the list still
            // matches its file element, and that element's Parameters subtree is kept as it is.
            return ((this.name == sessionProvider.name) && (this.type == sessionProvider.type));
        }

        public override bool Equals(object objectInstance)
        {
            return this.Equals(objectInstance as SessionProvider);
        }

        /// <summary>
        /// XOR of the hashes of the non-empty Name and Type, matching the fields Equals compares.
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
        /// Prefers Name, falls back to Type, and otherwise returns an empty string.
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

    internal class SessionProviders : List<SessionProvider>
    {
        public SessionProviders()
        {
        }

        /// <summary>
        /// Builds independent clones through the SessionProvider copy constructor, parameter lists
        /// included.
        /// </summary>
        public SessionProviders(IEnumerable<SessionProvider> sessionProviders)
        {
            foreach (SessionProvider sessionProvider in sessionProviders)
            {
                this.Add(new SessionProvider(sessionProvider));
            }
        }
    }
}
