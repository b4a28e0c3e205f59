namespace Telerik.Reporting.Vs.Common.ProjectListing
{
    /// <summary>
    /// A project that references the product's assemblies.
    /// </summary>
    internal class ReportingProjectWrap : IReportingProjectWrap
    {
        public ReportingProjectWrap(DTEProject project)
        {
            this.DTEProject = project;
        }

        public DTEProject DTEProject { get; private set; }

        public virtual bool HasReference
        {
            get { return true; }
        }
    }
}
