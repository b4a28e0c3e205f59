namespace Telerik.Reporting.Vs.Common.ProjectListing
{
    /// <summary>
    /// A project of the solution that uses the product.
    /// </summary>
    internal interface IReportingProjectWrap
    {
        DTEProject DTEProject { get; }

        /// <summary>False for a project that uses the product's files but references none of its assemblies.</summary>
        bool HasReference { get; }
    }
}
