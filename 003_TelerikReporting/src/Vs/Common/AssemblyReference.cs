using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.XPath;
using VSLangProj;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>Represents an assembly reference details.</summary>
    internal class AssemblyReference : IEquatable<AssemblyReference>
    {
        private const string element = "Reference";
        private string name;
        private string include;
        private string exclude;
        private string condition;
        private string aliases;
        private string copyLocal;
        private string hintPath;
        private string specificVersion;

        /// <summary>
        /// Subclasses override this to write references under a different element name.
        /// </summary>
        protected virtual string Element
        {
            get { return element; }
        }

        /// <summary>
        /// Gets or sets short name of the reference.
        /// </summary>
        /// <value>The name of the reference.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the include string of the assembly.
        /// </summary>
        /// <value>The include string.</value>
        public string Include
        {
            get { return include; }
            set { include = value; }
        }

        /// <summary>
        /// Gets or sets the exclude string of the assembly.
        /// </summary>
        /// <value>The exclude string.</value>
        public string Exclude
        {
            get { return exclude; }
            set { exclude = value; }
        }

        /// <summary>
        /// Gets or sets the condition string assoicated with the reference.
        /// </summary>
        /// <value>The condition.</value>
        public string Condition
        {
            get { return condition; }
            set { condition = value; }
        }

        /// <summary>
        /// Gets or sets the aliases assoicated with the reference.
        /// </summary>
        /// <value>The aliases.</value>
        public string Aliases
        {
            get { return aliases; }
            set { aliases = value; }
        }

        /// <summary>
        /// Gets or sets the copy local value assoicated with the reference.
        /// </summary>
        /// <value>The copy local value.</value>
        public string CopyLocal
        {
            get { return copyLocal; }
            set { copyLocal = value; }
        }

        /// <summary>
        /// Gets or sets the hint path.
        /// </summary>
        /// <value>The hint path.</value>
        public string HintPath
        {
            get { return hintPath; }
            set { hintPath = value; }
        }

        /// <summary>
        /// Gets or sets the specific version.
        /// </summary>
        /// <value>The specific version.</value>
        public string SpecificVersion
        {
            get { return specificVersion; }
            set { specificVersion = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyReference"/> class.
        /// </summary>
        public AssemblyReference()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyReference"/> class by
        /// copying the properties from the given reference.
        /// </summary>
        /// <param name="projectReference">The project reference.</param>
        /// <remarks>
        /// A shallow copy is performed.
        /// </remarks>
        public AssemblyReference(AssemblyReference projectReference)
        {
            name = projectReference.name;
            include = projectReference.include;
            exclude = projectReference.exclude;
            condition = projectReference.condition;
            aliases = projectReference.aliases;
            copyLocal = projectReference.copyLocal;
            hintPath = projectReference.hintPath;
            specificVersion = projectReference.specificVersion;
        }

        /// <summary>
        /// Reads the reference using the given reference node and namespace manager.
        /// </summary>
        /// <param name="referenceNode">The reference node.</param>
        /// <param name="manager">The manager.</param>
        public virtual void ReadReference(XmlElement referenceNode, XmlNamespaceManager manager)
        {
            // GetAttribute returns an empty string for a missing attribute, so these three
            // properties become empty rather than null after reading.
            Include = referenceNode.GetAttribute("Include");
            Exclude = referenceNode.GetAttribute("Exclude");
            Condition = referenceNode.GetAttribute("Condition");

            // The "prj" prefix must be mapped to the project file's namespace in the manager, or
            // the XPath query throws. When a child element is missing, the property keeps its
            // earlier value instead of being cleared.
            XmlNode nameNode = referenceNode.SelectSingleNode("prj:Name", manager);
            if (null != nameNode)
            {
                Name = nameNode.InnerText;
            }

            XmlNode aliasesNode = referenceNode.SelectSingleNode("prj:Aliases", manager);
            if (null != aliasesNode)
            {
                Aliases = aliasesNode.InnerText;
            }

            // The copy-local setting is stored in the project file as the Private element.
            XmlNode copyLocalNode = referenceNode.SelectSingleNode("prj:Private", manager);
            if (null != copyLocalNode)
            {
                CopyLocal = copyLocalNode.InnerText;
            }

            XmlNode hintPathNode = referenceNode.SelectSingleNode("prj:HintPath", manager);
            if (null != hintPathNode)
            {
                HintPath = hintPathNode.InnerText;
            }

            XmlNode specificVersionNode = referenceNode.SelectSingleNode("prj:SpecificVersion", manager);
            if (null != specificVersionNode)
            {
                SpecificVersion = specificVersionNode.InnerText;
            }
        }

        /// <summary>
        /// Writes the given reference to the given project manager in the given reference group.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="itemGroupNode">The item group node.</param>
        /// <param name="document">The project document this reference is written to.</param>
        /// <returns>
        /// The written XML element.
        /// </returns>
        public virtual XmlElement WriteReference(AssemblyReference reference, XmlNode itemGroupNode, XmlDocument document)
        {
            Trace.WriteLine("Add reference: " + reference);

            // Children are created in the item group's namespace so they match the project file's
            // namespace.
            string nsuri = itemGroupNode.NamespaceURI;
            XmlElement referenceNode = document.CreateElement(this.Element, nsuri);

            // Null or empty values are left out. Reading the element back therefore gives empty
            // strings for the attributes and unchanged values for the child elements.
            if (!string.IsNullOrEmpty(reference.Include))
            {
                referenceNode.SetAttribute("Include", reference.Include);
            }

            if (!string.IsNullOrEmpty(reference.Exclude))
            {
                referenceNode.SetAttribute("Exclude", reference.Exclude);
            }

            if (!string.IsNullOrEmpty(reference.Condition))
            {
                referenceNode.SetAttribute("Condition", reference.Condition);
            }

            if (!string.IsNullOrEmpty(reference.Name))
            {
                XmlElement subNode = document.CreateElement("Name", nsuri);
                subNode.InnerText = reference.Name;
                referenceNode.AppendChild(subNode);
            }

            if (!string.IsNullOrEmpty(reference.Aliases))
            {
                XmlElement subNode = document.CreateElement("Aliases", nsuri);
                subNode.InnerText = reference.Aliases;
                referenceNode.AppendChild(subNode);
            }

            if (!string.IsNullOrEmpty(reference.CopyLocal))
            {
                XmlElement subNode = document.CreateElement("Private", nsuri);
                subNode.InnerText = reference.CopyLocal;
                referenceNode.AppendChild(subNode);
            }

            if (!string.IsNullOrEmpty(reference.HintPath))
            {
                XmlElement subNode = document.CreateElement("HintPath", nsuri);
                subNode.InnerText = reference.HintPath;
                referenceNode.AppendChild(subNode);
            }

            if (!string.IsNullOrEmpty(reference.SpecificVersion))
            {
                XmlElement subNode = document.CreateElement("SpecificVersion", nsuri);
                subNode.InnerText = reference.SpecificVersion;
                referenceNode.AppendChild(subNode);
            }

            return referenceNode;
        }

        #region IEquatable<AssemblyReference> Members

        bool IEquatable<AssemblyReference>.Equals(AssemblyReference reference)
        {
            return this.Equals(reference);
        }

        #endregion

        public override bool Equals(object objectInstance)
        {
            // Any other type, or null, fails the cast and compares as unequal.
            return this.Equals(objectInstance as AssemblyReference);
        }

        private bool Equals(AssemblyReference reference)
        {
            if (object.ReferenceEquals(this, reference))
            {
                return true;
            }

            if (object.ReferenceEquals(null, reference))
            {
                return false;
            }

            // Equality uses only Include and Exclude, compared ordinally and case-sensitively, so
            // two references that differ only in Name, HintPath or other details are equal. A null
            // value and an empty string count as different here, but GetHashCode treats both as
            // zero, which keeps equal references hashing equal.
            return
                this.include == reference.include &&
                this.exclude == reference.exclude;
        }

        public override int GetHashCode()
        {
            // Null and empty values add nothing. Because XOR is symmetric, swapping the include
            // and exclude values gives the same hash, and equal include and exclude values cancel
            // to zero.
            int hashCode = 0;

            if (!string.IsNullOrEmpty(this.include))
                hashCode ^= this.include.GetHashCode();

            if (!string.IsNullOrEmpty(this.exclude))
                hashCode ^= this.exclude.GetHashCode();

            return hashCode;
        }

        public override string ToString()
        {
            // Prefers Name, then Include, then Exclude, so trace output shows the most readable
            // identifier available.
            if (!string.IsNullOrEmpty(this.name))
                return this.name;

            if (!string.IsNullOrEmpty(this.include))
                return this.include;

            if (!string.IsNullOrEmpty(this.exclude))
                return this.exclude;

            return string.Empty;
        }
    }
}
