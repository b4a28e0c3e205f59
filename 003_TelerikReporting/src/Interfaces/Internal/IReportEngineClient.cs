/*
 * Extends the generic HTTP client with token, anonymous and default-credential logins, document
 * content responses, deletion, and conversion of a JSON object to an object array.
 */
using System.Drawing.Imaging;

namespace Telerik.Reporting.Interfaces.Internal
{
    interface IReportEngineClient : IGenericHttpClient
    {
        object ConvertToObjectArray(object jsonObject);

        bool LoginLocal(string token);

        bool LoginAnonymously();

        bool LoginWithDefaultCredentials();

        DocumentContentResponse GetDocumentContentResponse(string request);

        bool Delete(string request);
    }
}
