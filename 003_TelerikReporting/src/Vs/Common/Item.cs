using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// Holds the raw XML attributes of an item. The Verb is the element name.
    /// </summary>
    internal class Item : Dictionary<string, string>
    {
        public readonly Component Component;
        /// <summary>
        /// This field is never assigned, so it stays null; use Component.Product instead.
        /// </summary>
        public readonly Product Product;
        public string Verb;

        public string Id
        {
            get { return GetValue("id"); }
        }

        public string Source
        {
            get { return GetValue("source"); }
        }

        public string Destination
        {
            get { return GetValue("destination"); }
        }

        public string FileNamePattern
        {
            get { return GetValue("filenamepattern"); }
        }

        public string Extension
        {
            get { return GetValue("ext"); }
        }

        public string Checksum
        {
            get { return GetValue("checksum"); }
        }

        /// <summary>
        /// Missing keys return an empty string and never null. Values are trimmed.
        /// </summary>
        private string GetValue(string key)
        {
            string value;
            if (this.TryGetValue(key, out value))
            {
                return value.Trim();
            }

            return "";
        }

        public Item(Component component)
        {
            this.Component = component;
        }
    }
}
