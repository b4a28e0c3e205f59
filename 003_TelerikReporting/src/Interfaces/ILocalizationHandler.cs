/*
 * Declares updating resources per culture path, resolving resx paths, and listing available UI
 * cultures.
 */
using System.Collections.Generic;

namespace Telerik.Reporting.Interfaces
{
    interface ILocalizationHandler
    {
        bool UpdateResources(string culturePath);

        string GetResourcePath(string culturePath, string resx);

        IEnumerable<string> AvailableUICultures { get; }
    }
}
