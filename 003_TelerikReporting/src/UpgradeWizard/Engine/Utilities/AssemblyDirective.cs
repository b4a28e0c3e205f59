/*
 * Models an ASP.NET Assembly directive with Name and Src values. Directives are compared by both
 * values and rendered back to "<%@ Assembly ... %>" markup. AssemblyDirectives is a list whose
 * copying constructor clones each item, so changing the copy leaves the source directives
 * unchanged.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    class AssemblyDirective : IEquatable<AssemblyDirective>
    {
        private string name;
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private string source;
        public string Source
        {
            get { return this.source; }
            set { this.source = value; }
        }

        public AssemblyDirective()
        { }

        public AssemblyDirective(AssemblyDirective assemblyDirective)
        {
            this.name = assemblyDirective.name;
            this.source = assemblyDirective.source;
        }

        public bool Equals(AssemblyDirective assemblyDirective)
        {
            if (object.ReferenceEquals(this, assemblyDirective))
                return true;

            if (assemblyDirective == null)
                return false;

            // String == is ordinal and case-sensitive, so "System.Web" and "system.web" count as
            // different directives.
            return this.name == assemblyDirective.name
                && this.source == assemblyDirective.source;
        }

        public override bool Equals(object objectInstance)
        {
            return this.Equals(objectInstance as AssemblyDirective);
        }

        public override int GetHashCode()
        {
            // XOR of both hashes, where null and empty values add nothing. A directive with Name
            // and Src swapped hashes the same, which is allowed because Equals still tells the two
            // apart.
            int hashCode = 0;
            if (!string.IsNullOrEmpty(this.name))
            {
                hashCode ^= this.name.GetHashCode();
            }
            if (!string.IsNullOrEmpty(this.source))
            {
                hashCode ^= this.source.GetHashCode();
            }
            return hashCode;
        }

		public override string ToString()
		{
			var builder = new StringBuilder();
			// Example: Name "A" with no Src gives <%@ Assembly Name="A" %>. Values are inserted as
			// they are, without escaping quotes.
			builder.Append("<%@ Assembly ");

			if (!string.IsNullOrEmpty(this.name))
			{
				builder.AppendFormat("Name=\"{0}\" ", this.name);
			}
			if (!string.IsNullOrEmpty(this.source))
			{
				builder.AppendFormat("Src=\"{0}\" ", this.source);
			}
			builder.Append("%>");

			return builder.ToString();
		}
    }

	class AssemblyDirectives : List<AssemblyDirective>
	{
		public AssemblyDirectives()
		{
		}

		public AssemblyDirectives(IEnumerable<AssemblyDirective> assemblyDirectives)
		{
			foreach (AssemblyDirective assemblyDirective in assemblyDirectives)
			{
				// A null item in the source would throw in the copy constructor.
				this.Add(new AssemblyDirective(assemblyDirective));
			}
		}
	}
}
