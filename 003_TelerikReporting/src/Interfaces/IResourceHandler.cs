/*
 * Declares storing an IStreamResource under a name, which returns a string, and opening a resource
 * stream by string key.
 */
using System.IO;
using System.Xml.Serialization;
using System.Resources;
using Telerik.Reporting;
using System.Drawing.Imaging;

namespace Telerik.Reporting.Interfaces
{
    interface IResourceHandler
    {
        string AddItem(string name, IStreamResource resource);

        Stream CreateResourceStream(string key);
    }
}
