/*
 * Decides whether a file on disk still has its shipped content, using an MD5 checksum. IsValid
 * reads the file along with its detected encoding. For .js, .css and .html files it then looks for
 * a checksum comment embedded in the text; if one is found, the comment is removed, the rest is
 * hashed and the two values are compared. If no comment is found, or the extension has no pattern,
 * the whole contents are hashed and matched against the checksums in the item's history from the
 * upgrade context. A missing or empty file is never valid.
 */
namespace Telerik.Reporting.UpgradeWizard.Engine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using Interfaces;
    using Telerik.Reporting.Vs.Common;

    class ChecksumValidationService : IChecksumValidaionService
    {
        /// <summary>
        /// The pattern starts with the platform line break, so the comment must begin on its own
        /// line, and that break is removed along with it before hashing; the checksum group takes
        /// exactly 32 hex digits, the length of an MD5 hex string.
        /// </summary>
        static readonly string codeCommentPattern = Environment.NewLine + @"/\*[^*]*\s+checksum\s+(?<checksum>[0-9A-F]{32})\s+\*/";
        static readonly string htmlCommentPattern = Environment.NewLine + @"<!--[^>]*\s+checksum\s+(?<checksum>[0-9A-F]{32})\s+-->";
        /// <summary>
        /// Keys ignore case, so ".JS" finds the same pattern as ".js".
        /// </summary>
        static readonly Dictionary<string, string> checksumPattern = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
        {
            {".js",codeCommentPattern},
            {".css",codeCommentPattern},
            {".html",htmlCommentPattern},
        };
        static readonly RegexOptions regexOptions = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        static readonly Encoding defaultEncoding = Encoding.UTF8;

        readonly UpgradeContext context;

        public ChecksumValidationService(UpgradeContext context)
        {
            this.context = context;
        }
        public bool IsValid(string path, Item item)
        {
            var encoding = defaultEncoding;
            // For a missing file the encoding comes back null, but the empty contents make IsValid
            // return false below before the encoding is used.
            var contents = ReadFileContents(path, out encoding);

            System.Diagnostics.Trace.WriteLine(string.Format("IsValid {0} IsNullOrEmpty {1}", path, string.IsNullOrWhiteSpace(contents)));

            if (string.IsNullOrEmpty(contents))
            {
                return false;
            }

            bool isValid;
            var pattern = GetPattern(Path.GetExtension(path));
            System.Diagnostics.Trace.WriteLine(string.Format("pattern for checksum {0}", pattern));
            if (TryValidateFromFileContents(contents, encoding, pattern, out isValid))
            {
                System.Diagnostics.Trace.WriteLine(string.Format("isValid {0}", isValid));
                return isValid;
            }

            return ValidateFromProductInfo(contents, encoding, item);
        }

        bool TryValidateFromFileContents(string contents, Encoding encoding, string pattern, out bool isValid)
        {
            isValid = false;
            if (!string.IsNullOrEmpty(pattern))
            {
                var match = new Regex(pattern, regexOptions).Match(contents);
                System.Diagnostics.Trace.WriteLine(string.Format("Match success {0}", match.Success));
                if (match.Success)
                {
                    var checksum = match.Groups["checksum"].Value;
                    // Every matching comment is stripped, not just the first, so the hash covers
                    // only the remaining text.
                    contents = Regex.Replace(contents, pattern, "", regexOptions);
                    var currentChecksum = ComputeChecksum(contents, encoding);

                    System.Diagnostics.Trace.WriteLine(string.Format("Computed checksum {0}", currentChecksum));
                    System.Diagnostics.Trace.WriteLine(string.Format("read checksum {0}", checksum));
                    isValid = string.Equals(checksum, currentChecksum, StringComparison.InvariantCultureIgnoreCase);
                    return true;
                }
            }

            return false;
        }

        bool ValidateFromProductInfo(string contents, Encoding encoding, Item item)
        {
            var checksum = ComputeChecksum(contents, encoding);

            var items = context.GetItemHistory(item);

            // Plain == compares case-sensitively, so stored checksums only match in the uppercase
            // form that ComputeChecksum produces.
            return items.Any(currentItem => currentItem.Checksum == checksum);
        }

        static string ComputeChecksum(string contents, Encoding encoding)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(encoding.GetBytes(contents));
            }
            // For example, bytes 0A FF become "0A-FF" and then "0AFF"; the 16-byte MD5 hash always
            // yields 32 characters.
            return BitConverter.ToString(hash).Replace("-", "").ToUpperInvariant();
        }

        static string ReadFileContents(string path, out Encoding encoding)
        {
            encoding = null;
            if (File.Exists(path))
            {
                // StreamReader takes the encoding from a byte order mark, otherwise UTF-8, and the
                // same encoding turns the text back into bytes for hashing.
                using (var reader = new StreamReader(path))
                {
                    var result = reader.ReadToEnd();
                    encoding = reader.CurrentEncoding;

                    return result;
                }
            }
            else
            {
                return string.Empty;
            }
        }
        static string GetPattern(string path)
        {
            string pattern = "";
            var extension = Path.GetExtension(path);
            // An extension with no entry gives an empty pattern, which sends IsValid to the
            // history check.
            if (checksumPattern.TryGetValue(extension, out pattern))
            {
                return pattern;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
