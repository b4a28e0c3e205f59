/*
 * Holds the attributes of one ServiceHost directive, compares directives by their Service value
 * alone, and renders them back as directive text.
 */
using System;
using System.Text;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    /// <summary>
    /// Equals and GetHashCode use only Service, so List lookups such as Remove and Contains match
    /// directives by service. Two directives whose Service is null are equal.
    /// </summary>
    internal class ServiceHostDirective : IEquatable<ServiceHostDirective>
    {
        private string service;
        private string factory;
        private string debug;
        private string language;
        private string codeBehind;

        public string Service
        {
            get
            {
                return this.service;
            }
            set
            {
                this.service = value;
            }
        }

        public string Factory
        {
            get
            {
                return this.factory;
            }
            set
            {
                this.factory = value;
            }
        }

        public string Debug
        {
            get
            {
                return this.debug;
            }
            set
            {
                this.debug = value;
            }
        }

        public string Language
        {
            get
            {
                return this.language;
            }
            set
            {
                this.language = value;
            }
        }

        public string CodeBehind
        {
            get
            {
                return this.codeBehind;
            }
            set
            {
                this.codeBehind = value;
            }
        }

        public ServiceHostDirective()
        {
        }

        /// <summary>
        /// Copies every field; strings are immutable, so the copy is independent of the source.
        /// </summary>
        public ServiceHostDirective(ServiceHostDirective serviceHostDirective)
        {
            this.service = serviceHostDirective.service;
            this.factory = serviceHostDirective.factory;
            this.debug = serviceHostDirective.debug;
            this.language = serviceHostDirective.language;
            this.codeBehind = serviceHostDirective.codeBehind;
        }

        public bool Equals(ServiceHostDirective serviceHostDirective)
        {
            if (ReferenceEquals(this, serviceHostDirective)) return true;
            if (ReferenceEquals(serviceHostDirective, null)) return false;
            return this.service == serviceHostDirective.service;
        }

        public override bool Equals(object objectInstance)
        {
            // Anything that is not a ServiceHostDirective becomes null through the as cast and
            // compares unequal.
            return this.Equals(objectInstance as ServiceHostDirective);
        }

        public override int GetHashCode()
        {
            // Null and empty Service both hash to 0, which keeps equal directives on equal hashes.
            int hash = 0;
            if (!string.IsNullOrEmpty(this.service))
            {
                hash ^= this.service.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// Writes attributes in a fixed order and skips empty ones, each followed by a space.
        /// Example: Service "A.B" and Factory "F" give &lt;%@ ServiceHost Service="A.B" Factory="F"
        /// %&gt;.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<%@ ServiceHost ");
            if (!string.IsNullOrEmpty(this.service))
            {
                sb.AppendFormat("Service=\"{0}\" ", this.service);
            }
            if (!string.IsNullOrEmpty(this.factory))
            {
                sb.AppendFormat("Factory=\"{0}\" ", this.factory);
            }
            if (!string.IsNullOrEmpty(this.debug))
            {
                sb.AppendFormat("Debug=\"{0}\" ", this.debug);
            }
            if (!string.IsNullOrEmpty(this.language))
            {
                sb.AppendFormat("Language=\"{0}\" ", this.language);
            }
            if (!string.IsNullOrEmpty(this.codeBehind))
            {
                sb.AppendFormat("CodeBehind=\"{0}\" ", this.codeBehind);
            }
            sb.Append("%>");

            return sb.ToString();
        }
    }
}
