using System;
using System.Collections;
using Telerik.Reporting;
using Telerik.Reporting.Interfaces;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Telerik.Reporting.Interfaces
{
    /// <summary>
    /// Represents the base class for report converters.
    /// </summary>
    public interface IReportConverter : IExtension
    {
        /// <summary>
        /// Converts the specified source report.
        /// </summary>
        /// <param name="source">Specifies the report to convert.</param>
        /// <param name="serviceProvider">Specifies the service provider to be used.</param>
        /// <param name="log">Specifies the log controller to be used.</param>
        /// <param name="context">Specifies the context to be used.</param>
        void Convert(object source, IServiceProvider serviceProvider, ILog log, Hashtable context);

        /// <summary>
        /// Lets the user browse for the source report to convert.
        /// </summary>
        /// <param name="serviceProvider">Specifies the service provider to be used.</param>
        object BrowseForSource(IServiceProvider serviceProvider);
    }
}
