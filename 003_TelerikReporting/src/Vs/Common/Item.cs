/*
 * Holds one component item as a map from XML attribute names to values, with the element name kept
 * as the verb. The typed properties read fixed keys, trim them, and give an empty string when the
 * key is absent.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// Keys use the default case-sensitive comparer, so the attributes must be written in lowercase
    /// for the properties to find them.
    /// </summary>
    internal class Item : Dictionary<string, string>
    {
        public readonly Component Component;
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
        /// True when the file name matches the item's file name pattern, a regular expression
        /// that ignores case; an item without a pattern matches no file.
        /// </summary>
        public bool MatchesFileName(string fileName)
        {
            // Relies on GetValue returning "" rather than null for a missing key, so the Length
            // check alone covers that case.
            return this.FileNamePattern.Length > 0 && Regex.IsMatch(fileName, this.FileNamePattern, RegexOptions.IgnoreCase);
        }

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
