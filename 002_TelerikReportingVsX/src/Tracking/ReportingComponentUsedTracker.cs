namespace Telerik.Reporting.VsX.Tracking
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using Telerik.Reporting.Interfaces;
    using Telerik.Reporting.Vs.Common;
    using Telerik.Reporting.Vs.Common.ProjectListing;
    using Telerik.Reporting.VsX.Tracking.Helpers;

    /// <summary>
    /// Reports the product components that the solution's projects use through the analytics
    /// service; nothing is reported when the service provider has none.
    /// </summary>
    internal class ReportingComponentUsedTracker
    {
        private const string Feature = "ReportingComponentUsed";

        private readonly ProjectSearcher[] projectSearchers;
        private readonly IServiceProvider serviceProvider;
        private readonly EnvDTE.DTE dte;

        public ReportingComponentUsedTracker(ProjectSearcher[] projectSearchers, IServiceProvider serviceProvider, EnvDTE.DTE dte)
        {
            this.projectSearchers = projectSearchers;
            this.serviceProvider = serviceProvider;
            this.dte = dte;
        }

        /// <summary>
        /// For each project that references the product, the components whose files it holds.
        /// </summary>
        public void Track()
        {
            var componentSearcher = new WebProjectComponentSearcher();
            foreach (ProjectSearcher projectSearcher in this.projectSearchers)
            {
                foreach (IReportingProjectWrap project in projectSearcher.GetTelerikReportingEnabledProjects(this.serviceProvider))
                {
                    this.TrackComponentsAsync(componentSearcher.GetComponents(new FileInfo(project.DTEProject.FullName)), project).Wait();
                }
            }
        }

        /// <summary>
        /// One feature event a component: its id, whether the project references the product, and
        /// the Visual Studio version.
        /// </summary>
        public Task TrackComponentsAsync(IEnumerable<Component> components, IReportingProjectWrap project)
        {
            var analytics = this.serviceProvider.GetService(typeof(IAnalytics)) as IAnalytics;
            string version = this.dte.Version;
            return Task.Run(() =>
            {
                if (analytics == null)
                {
                    return;
                }
                foreach (Component component in components)
                {
                    analytics.TrackFeature(Feature, string.Format("{0}; {1}; VS {2}", component.Id, project.HasReference ? "reference" : "no reference", version));
                }
            });
        }
    }
}
