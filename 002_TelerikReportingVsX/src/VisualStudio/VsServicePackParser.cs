/*
 * Extracts the number after the last non-digit character of a version string and returns it
 * without leading zeros. For example, "14.0.25420.01" gives "1". Null or empty input gives "0".
 */
namespace Telerik.Reporting.VsX.VisualStudio
{
    internal class VsServicePackParser : IVsServicePackParser
    {
        public string GetServicePack(string version)
        {
            if (!string.IsNullOrEmpty(version))
            {
                // Scans from the end. A string of only digits is returned unchanged. A trailing
                // non-digit, as in "1.0.", leaves an empty tail that fails TryParse, and so do
                // digits too large for an int; both give "0".
                for (int i = version.Length - 1; i >= 0; i--)
                {
                    if (!char.IsDigit(version[i]))
                    {
                        if (int.TryParse(version.Substring(i + 1), out int number))
                        {
                            return number.ToString();
                        }
                        return "0";
                    }
                }
                return version;

            }
            return "0";
        }
    }
}
