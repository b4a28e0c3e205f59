/*
 * Declares creation of an IPathResolver from a URI string.
 */
using Telerik.Reporting;
using Telerik.Reporting.Interfaces;

namespace Telerik.Reporting.Interfaces
{
    interface IPathResolverFactory
    {
        IPathResolver CreatePathResolver(string uri);
    }
}
