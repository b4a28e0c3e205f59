namespace Tests.VsPackage
{
    using System.IO;
    using System.Linq;
    using Telerik.Reporting.Interfaces;
    using Telerik.Reporting.Vs.Common;
    using Telerik.Reporting.Vs.Common.Helpers;
    using Telerik.Reporting.Vs.Common.ProjectListing;
    using Telerik.Reporting.VsX.Tracking;
    using Telerik.Reporting.VsX.Tracking.Helpers;
    using Tests.UpgradeWizard;
    using VisualStudioStandIn;
    using Xunit;

    public class TrackingTests
    {
        [Fact]
        public void SearchersFindTheReferencingProjectAndTheTrackerReportsComponents()
        {
            string solution = TestProducts.CopySampleSolution();
            string site = Path.Combine(Path.GetDirectoryName(solution), "Sites", "WebSite");
            Directory.Delete(Path.Combine(site, "bin"), true);
            File.WriteAllText(Path.Combine(site, "viewer.js"), "/* any viewer */");
            var dte = new DteStandIn(solution);
            var analytics = new Analytics();
            var services = new Services { { typeof(IAnalytics), analytics } };
            ProjectSearcher[] searchers = ReportingProjectSearchersFactory.Create(dte.Solution);

            Assert.Equal(new[] { "WebApp" }, searchers.SelectMany(s => s.GetTelerikReportingEnabledProjects(services)).Select(p => p.DTEProject.Name));

            var tracker = new ReportingComponentUsedTracker(searchers, services, dte.Dte);
            tracker.Track();
            EnvDTE.Project webSite = dte.Projects.Single(p => p.Name == "WebSite");
            tracker.TrackComponentsAsync(new WebProjectComponentSearcher().GetComponents(new FileInfo(Path.Combine(site, "Default.aspx"))),
                new NoReferenceProjectWrap(new DTEProject(services, webSite))).Wait();

            Assert.Equal(new[]
            {
                "TrackFeature: ReportingComponentUsed: viewer; reference; VS 17.0",
                "TrackFeature: ReportingComponentUsed: viewer; no reference; VS 17.0",
            }, analytics.Sent);
        }
    }
}
