/*
 * Declares a resource that opens a Stream for reading on request.
 */
using System.IO;
using System.Xml.Serialization;

namespace Telerik.Reporting.Interfaces
{
    interface IStreamResource
    {
        Stream CreateReadStream();
    }
}
