/*
 * Models one Extension element of the render section together with its nested parameters. Equality
 * and hashing use Name and Type only, so description, visibility and parameters don't decide
 * whether ConfigFile keeps an existing element. The copy constructor clones the parameter list as
 * well, and the list type's copy constructor uses it to produce fully independent copies.
 */
using System;
using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    internal class RenderExtension : IEquatable<RenderExtension>
    {
        #region fields
        private string name;
        private string type;
        private string description;
        private string visible;
        /// <summary>
        /// Created by both constructors and never null. Because it is exposed read-only, callers
        /// change its contents instead of replacing it.
        /// </summary>
        private ConfigParameters extensionParameters;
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

        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
            }
        }

        public string Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                this.visible = value;
            }
        }

        public ConfigParameters ExtensionParameters
        {
            get
            {
                return this.extensionParameters;
            }
        }
        #endregion

        #region constructors
        public RenderExtension()
        {
            this.extensionParameters = new ConfigParameters();
        }

        public RenderExtension(RenderExtension renderExtension)
        {
            this.name = renderExtension.name;
            this.type = renderExtension.type;
            this.description = renderExtension.description;
            this.visible = renderExtension.visible;
            // The parameter list is cloned too, so a copied extension's parameters can be edited
            // without touching the original's.
            this.extensionParameters = new ConfigParameters(renderExtension.extensionParameters);
        }
        #endregion

        #region methods
        public bool Equals(RenderExtension renderExtension)
        {
            if (ReferenceEquals(this, renderExtension))
            {
                return true;
            }

            if (renderExtension == null)
            {
                return false;
            }

            // Parameters take no part in the comparison. An extension whose parameters differ from
            // the file's still matches, and its file element is kept as it is.
            return ((this.name == renderExtension.name) && (this.type == renderExtension.type));
        }

        public override bool Equals(object objectInstance)
        {
            return this.Equals(objectInstance as RenderExtension);
        }

        /// <summary>
        /// XOR of the hashes of the non-empty Name and Type. It is consistent with Equals because
        /// only those two fields are compared.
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

    internal class RenderExtensions : List<RenderExtension>
    {
        public RenderExtensions()
        {
        }

        public RenderExtensions(IEnumerable<RenderExtension> renderExtensions)
        {
            foreach (RenderExtension renderExtension in renderExtensions)
            {
                this.Add(new RenderExtension(renderExtension));
            }
        }
    }
}
