/*
 * Holds exception details as plain strings: message, type name, a second message and a stack
 * trace.
 */
namespace Telerik.Reporting.Interfaces.Internal
{
    class JsonExceptionData
    {
        public string ExceptionMessage { get; set; }
        public string ExceptionType { get; set; }
        public string message { get; set; }
        public string stackTrace { get; set; }
    }
}
