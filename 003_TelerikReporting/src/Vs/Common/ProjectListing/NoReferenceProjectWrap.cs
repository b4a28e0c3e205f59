namespace Telerik.Reporting.Vs.Common.ProjectListing
{
    /// <summary>
    /// A project, such as a web site, that uses the product's files without a reference to its
    /// assemblies.
    /// </summary>
    internal class NoReferenceProjectWrap : ReportingProjectWrap
    {
        public NoReferenceProjectWrap(DTEProject project)
            : base(project)
        {
        }

        public override bool HasReference
        {
            get { return false; }
        }
    }
}
