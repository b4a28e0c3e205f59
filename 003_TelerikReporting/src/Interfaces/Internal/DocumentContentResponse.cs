/*
 * Carries a document's raw bytes together with its MIME type and document name.
 */
namespace Telerik.Reporting.Interfaces.Internal
{
    class DocumentContentResponse
    {
        public string MimeType { get; set; }
        public string DocumentName { get; set; }
        public byte[] Bytes { get; set; }
    }
}
