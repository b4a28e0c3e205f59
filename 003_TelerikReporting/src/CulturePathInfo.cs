/*
 * Pairs an optional location with a culture name and converts between that pair and one text path
 * of the form "location - culture". Path reads and writes both properties through the " - "
 * separator. DisplayName builds the same shape but uses the culture's display name. Equality
 * compares both parts ordinally.
 */
using System;
using System.Globalization;

namespace Telerik.Reporting
{
    class CulturePathInfo
    {
        const string separator = " - ";

        public string Location { get; set; }
        public string CultureName { get; set; }

        /// <summary>
        /// Builds a new CultureInfo on every read, so a null or unknown CultureName throws here and
        /// in DisplayName, not when it is assigned.
        /// </summary>
        public CultureInfo Culture { get { return new CultureInfo(CultureName); } }

        public string DisplayName
        {
            get
            {
                string cultureName = new CultureInfo(CultureName).DisplayName;

                if (false == string.IsNullOrWhiteSpace(Location))
                {
                    return CombineParts(Location, cultureName);
                }
                else
                {
                    return cultureName;
                }
            }
        }

        public string Path
        {
            get
            {
                // Example: Location "Sales" with CultureName "de-DE" gives "Sales - de-DE". A null
                // or blank Location gives just "de-DE".
                if (false == string.IsNullOrWhiteSpace(Location))
                {
                    return CombineParts(Location, CultureName);
                }
                else
                {
                    return CultureName;
                }
            }
            set
            {
                // Empty entries are removed, so " - fr-FR" yields one part and sets Location to
                // null. The value must be non-null and hold text besides separators. Path reads
                // back into the same pair only when Location itself contains no " - ".
                var parts = GetParts(value);
                // Only the first two parts are used; text after a second separator is dropped. A
                // value without the separator clears Location.
                if (1 < parts.Length)
                {
                    Location = parts[0].Trim();
                    CultureName = parts[1].Trim();
                }
                else
                {
                    Location = null;
                    CultureName = parts[0].Trim();
                }
            }
        }

        public CulturePathInfo()
        { }

        public CulturePathInfo(string culturePath)
        {
            Path = culturePath;
        }

        string CombineParts(string uri, string culture)
        {
            return string.Format("{0}{1}{2}", uri, separator, culture);
        }

        static string[] GetParts(string value)
        {
            return value.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }

        public override int GetHashCode()
        {
            return ObjectUtils.GetHashCode(Location, CultureName);
        }

        public override bool Equals(object obj)
        {
            var other = obj as CulturePathInfo;

            if (null == other)
                return false;

            if (object.ReferenceEquals(this, other))
                return true;

            // The comparison is case-sensitive, so "de-DE" and "de-de" are unequal even though
            // CultureInfo accepts both for the same culture.
            return
                string.Equals(other.Location, this.Location, StringComparison.Ordinal) &&
                string.Equals(other.CultureName, CultureName, StringComparison.Ordinal);
        }
    }
}
