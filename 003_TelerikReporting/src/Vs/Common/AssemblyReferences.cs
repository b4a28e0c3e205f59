/*
 * Reads the assembly reference entries of an MSBuild project document into a list and writes the
 * list back. ReadReferences adds one item per reference element found. WriteReferences first
 * reconciles the existing XML with the list and then appends whatever is left. The XPath strings
 * are virtual properties so that subclasses can target other item kinds, and they expect a
 * namespace manager that maps the "prj" prefix.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Telerik.Reporting.Vs.Common
{
    internal class AssemblyReferences : List<AssemblyReference>
    {
        private const string itemGroupPath = "prj:Project/prj:ItemGroup[prj:Reference]";
        private const string referencePath = "prj:Project/prj:ItemGroup/prj:Reference";
        private const string node = "prj:Reference";

        protected virtual string ItemGroupPath
        {
            get { return AssemblyReferences.itemGroupPath; }
        }

        protected virtual string ReferencePath
        {
            get { return AssemblyReferences.referencePath; }
        }

        protected virtual string Node
        {
            get { return AssemblyReferences.node; }
        }

        public AssemblyReferences()
        {
        }

        /// <summary>
        /// Copies each source reference through the AssemblyReference copy constructor, so later
        /// edits to this list's items do not go through the source objects.
        /// </summary>
        public AssemblyReferences(IEnumerable<AssemblyReference> projectReferences)
        {
            foreach (AssemblyReference reference in projectReferences)
            {
                this.Add(new AssemblyReference(reference));
            }
        }

        /// <summary>
        /// Factory used by ReadReferences, so an override decides which reference type is created
        /// for each element.
        /// </summary>
        public virtual AssemblyReference CreateReference()
        {
            return new AssemblyReference();
        }

        /// <summary>
        /// Appends to the current contents without clearing, so calling this twice gives each
        /// reference twice.
        /// </summary>
        public void ReadReferences(XmlNamespaceManager manager, XmlDocument document)
        {
            XmlNodeList nodeList = document.SelectNodes(this.ReferencePath, manager);

            if (nodeList != null)
            {
                foreach (XmlElement reference in nodeList)
                {
                    AssemblyReference projectReference = this.CreateReference();
                    projectReference.ReadReference(reference, manager);
                    this.Add(projectReference);
                }
            }
        }

        /// <summary>
        /// Only the first item group that holds references is used; if the project has none,
        /// nothing is written.
        /// </summary>
        virtual public void WriteReferences(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNode referencesNode = document.SelectSingleNode(this.ItemGroupPath, manager);

            if (referencesNode != null)
            {
                // Must run before the loop: it removes from this list every reference that already
                // has a matching element, so the loop appends only the new ones. After a call the
                // list no longer holds those matched entries.
                this.CleanReferences(manager, referencesNode);

                foreach (AssemblyReference reference in this)
                {
                    XmlElement referenceNode = reference.WriteReference(reference, referencesNode, document);
                    referencesNode.AppendChild(referenceNode);
                }
            }
        }

        /// <summary>
        /// Existing elements that match a list entry on both Include and Exclude stay in the XML
        /// and that entry leaves the list. Elements with no match are removed from the item group,
        /// so references dropped from the list disappear from the project.
        /// </summary>
        protected void CleanReferences(XmlNamespaceManager manager, XmlNode itemGroupNode)
        {
            XmlNodeList referenceNodes = itemGroupNode.SelectNodes(this.Node, manager);
            if (referenceNodes == null)
                return;

            foreach (XmlElement referenceNode in referenceNodes)
            {
                int previousReferenceCount = this.Count;
                int indexToRemove = this.FindIndex(r =>
                    string.Compare(r.Include, referenceNode.GetAttribute("Include")) == 0 &&
                    0 == string.Compare(r.Exclude, referenceNode.GetAttribute("Exclude")));
                if (indexToRemove >= 0)
                {
                    this.RemoveAt(indexToRemove);
                }

                // An unchanged count means no list entry matched this element.
                if (this.Count == previousReferenceCount)
                {
                    itemGroupNode.RemoveChild(referenceNode);
                }
            }
        }
    }
}
