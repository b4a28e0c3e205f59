/*
 * Models an ASP.NET Register directive with Assembly, Namespace, Src, TagName and TagPrefix values
 * and renders it back to "<%@ Register ... %>" markup. Equality and hashing use only Src and
 * Assembly, so two registrations that differ just in namespace, tag name or tag prefix count as
 * the same directive. RegisterDirectives is a list whose copying constructor clones every item.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    class RegisterDirective : IEquatable<RegisterDirective>
    {
        private string assembly;
        public string Assembly
        {
            get { return this.assembly; }
            set { this.assembly = value; }
        }

        private string nameSpace;
        public string Namespace
        {
            get { return this.nameSpace; }
            set { this.nameSpace = value; }
        }

        private string source;
        public string Source
        {
            get { return this.source; }
            set { this.source = value; }
        }

        private string tagName;
        public string TagName
        {
            get { return this.tagName; }
            set { this.tagName = value; }
        }

        private string tagPrefix;
        public string TagPrefix
        {
            get { return this.tagPrefix; }
            set { this.tagPrefix = value; }
        }

        public RegisterDirective()
        { }

        /// <summary>
        /// Copies all five fields, including the three that Equals ignores.
        /// </summary>
        public RegisterDirective(RegisterDirective registerDirective)
        {
            this.assembly = registerDirective.assembly;
            this.nameSpace = registerDirective.nameSpace;
            this.source = registerDirective.source;
            this.tagName = registerDirective.tagName;
            this.tagPrefix = registerDirective.tagPrefix;
        }

        public bool Equals(RegisterDirective registerDirective)
        {
            if (object.ReferenceEquals(this, registerDirective))
                return true;

            if (registerDirective == null)
                return false;

            // Namespace, TagName and TagPrefix are left out. For example, two directives for the
            // same assembly with tag prefixes "a" and "b" are equal, and a HashSet would keep only
            // one of them.
            return this.source == registerDirective.source
                && this.assembly == registerDirective.assembly;
        }

        public override bool Equals(object objectInstance)
        {
            return this.Equals(objectInstance as RegisterDirective);
        }

        public override int GetHashCode()
        {
            // XOR of the same two fields that Equals compares, so equal directives always get
            // equal hashes. Null and empty values both add nothing.
            int hashCode = 0;
            if (!string.IsNullOrEmpty(this.source))
            {
                hashCode ^= this.source.GetHashCode();
            }
            if (!string.IsNullOrEmpty(this.assembly))
            {
                hashCode ^= this.assembly.GetHashCode();
            }
            return hashCode;
        }

		public override string ToString()
		{
			var builder = new StringBuilder();
			// Attributes come in a fixed order, each written only when it is non-empty and
			// followed by a space. For example, Assembly "X" with TagPrefix "t" gives <%@ Register
			// Assembly="X" TagPrefix="t" %>. Values are not escaped.
			builder.Append("<%@ Register ");

			if (!string.IsNullOrEmpty(this.assembly))
			{
				builder.AppendFormat("Assembly=\"{0}\" ", this.assembly);
			}
			if (!string.IsNullOrEmpty(this.nameSpace))
			{
				builder.AppendFormat("Namespace=\"{0}\" ", this.nameSpace);
			}
			if (!string.IsNullOrEmpty(this.source))
			{
				builder.AppendFormat("Src=\"{0}\" ", this.source);
			}
			if (!string.IsNullOrEmpty(this.tagName))
			{
				builder.AppendFormat("TagName=\"{0}\" ", this.tagName);
			}
			if (!string.IsNullOrEmpty(this.tagPrefix))
			{
				builder.AppendFormat("TagPrefix=\"{0}\" ", this.tagPrefix);
			}
			builder.Append("%>");

			return builder.ToString();
		}
    }

    class RegisterDirectives: List<RegisterDirective>
    {
        public RegisterDirectives()
        {   
        }

        /// <summary>
        /// Each directive is copied, so editing an item in the new list leaves the source list's
        /// items unchanged. A null item in the source would throw in the copy constructor.
        /// </summary>
        public RegisterDirectives(IEnumerable<RegisterDirective> registerDirectives)
        {
            foreach (RegisterDirective registerDirective in registerDirectives)
            {
                this.Add(new RegisterDirective(registerDirective));
            }
        }
    }
}
