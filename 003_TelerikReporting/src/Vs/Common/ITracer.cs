/*
 * Declares a tracer that collects messages at trace, log, warning and error levels, HTML content
 * and exceptions, and reports HasErrors, a summary with or without formatting, and details.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace Telerik.Reporting.Vs.Common
{
    interface ITracer
    {
        bool HasErrors { get; }

        void LogWarning(string format, params object[] p);
        /// <summary>
        /// This form adds a leading bool condition; messages use a format string with params
        /// arguments.
        /// </summary>
        void LogWarning(bool condition, string format, params object[] p);

        void LogHtmlContent(string format, params object[] p);

        void LogError(Exception e);
        void LogError(string format, params object[] p);
        void LogError(bool condition, bool track, string format, params object[] p);

        void Log(string format, params object[] p);
        void Log(bool condition, string format, params object[] p);

        void Trace(string format, params object[] p);
        void Trace(bool condition, string format, params object[] p);

        string GetSummary();
        string GetSummaryNoFormat();

        string GetDetails();
    }
}
