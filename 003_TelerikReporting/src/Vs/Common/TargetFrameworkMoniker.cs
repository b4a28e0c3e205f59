/*
 * Parses a target framework moniker into its version and optional profile. TryParse splits the
 * text on commas, ignores the first part, and reads each further part as key=value. It succeeds
 * only when a Version key yields text that System.Version accepts.
 */
using System;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// A parsed target framework moniker such as ".NETFramework,Version=v4.0,Profile=Client".
    /// </summary>
    internal class TargetFrameworkMoniker
    {
        /// <summary>The version without its "v", e.g. "4.0".</summary>
        public string Version { get; private set; }

        /// <summary>Null when the moniker names no profile.</summary>
        public string Profile { get; private set; }

        public static bool TryParse(string value, out TargetFrameworkMoniker moniker)
        {
            moniker = null;
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            string[] parts = value.Split(',');
            var result = new TargetFrameworkMoniker();
            // Starting at 1 skips the framework identifier. A moniker with no comma therefore has
            // no Version and fails below. Unknown keys are ignored, and a repeated key keeps its
            // last value.
            for (int i = 1; i < parts.Length; i++)
            {
                string[] pair = parts[i].Split(new[] { '=' }, 2);
                if (pair.Length != 2)
                {
                    return false;
                }
                string key = pair[0].Trim();
                string text = pair[1].Trim();
                if (key.Equals("Version", StringComparison.OrdinalIgnoreCase))
                {
                    // For example "v4.0" becomes "4.0"; every leading v or V is removed.
                    result.Version = text.TrimStart('v', 'V');
                }
                else if (key.Equals("Profile", StringComparison.OrdinalIgnoreCase))
                {
                    result.Profile = text;
                }
            }
            System.Version parsed;
            // "v4" fails here, because System.Version needs at least a major and a minor part.
            if (result.Version == null || !System.Version.TryParse(result.Version, out parsed))
            {
                return false;
            }
            moniker = result;
            return true;
        }
    }
}
