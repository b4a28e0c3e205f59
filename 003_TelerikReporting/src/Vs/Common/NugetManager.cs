/*
 * Checks and installs NuGet packages for one Visual Studio project through the NuGet services
 * found in the component model. Failures are written to the tracer instead of being thrown.
 */
using NuGet.VisualStudio;
using System;
using System.Collections.Generic;
using System.Linq;
using EnvDTE;
using IServiceProvider = System.IServiceProvider;
using Microsoft.VisualStudio.ComponentModelHost;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// Wraps the NuGet Visual Studio services for the given project. Package queries are made fresh
    /// on each access and cover that project's packages only.
    /// </summary>
    internal class NugetManager
    {
        private readonly IComponentModel componentModel;
        private readonly EnvDTE.Project project;
        private readonly ITracer tracer;

        private IEnumerable<IVsPackageMetadata> Packages
        {
            get
            {
                NuGet.VisualStudio.IVsPackageInstallerServices installerServices = this.componentModel.GetService<NuGet.VisualStudio.IVsPackageInstallerServices>();
                return installerServices.GetInstalledPackages(this.project);
            }
        }

        public NugetManager(Project project, IServiceProvider provider, ITracer tracer)
        {
            this.project = project;
            this.tracer = tracer;

            // The component model is looked up once here; the installer services are fetched from
            // it on each use.
            componentModel = (IComponentModel)provider.GetService(typeof(SComponentModel));
        }

        /// <summary>
        /// Returns true only when no installed package with this id has a parsable version at least
        /// the required one; e.g. requiring 11.0.1 with 10.2 installed gives true, with 11.0.1 or
        /// 12.0 installed gives false.
        /// </summary>
        public bool IsPackageUpdateRequired(string id, string version)
        {
            try
            {
                // Version.Parse throws on a string such as "1" or one with a pre-release suffix;
                // the catch then logs the error and the method reports that no update is needed.
                var requiredVersion = System.Version.Parse(version);

                return !Packages
                    .Any(p =>
                    {
                        Version currentPackageVersion;
                        // The id comparison is case-sensitive, and an installed version that
                        // Version cannot parse never satisfies the requirement.
                        return 
                            string.Compare(id, p.Id) == 0 && 
                            Version.TryParse(p.VersionString, out currentPackageVersion) && 
                            requiredVersion <= currentPackageVersion;
                    });
            }
            catch (Exception ex)
            {
                this.tracer.LogError(ex);
            }

            return false;
        }

        public void InstallPackage(string package, string version)
        {
            // The message is logged before the install runs, so it appears even when the install
            // fails.
            var message = string.Format("{0} {1}", package, version);
            this.tracer.Log("Installed NuGet package: {0}", message);

            try
            {
                var packagesInstaller = this.componentModel.GetService<IVsPackageInstaller>();
                string source = null;
                // The last argument false means dependencies are not ignored.
                packagesInstaller.InstallPackage(source, project, package, version, false);
            }
            catch (Exception ex)
            {
                // The error is wrapped with advice to install by hand and logged; the caller is
                // not told that the install failed.
                this.tracer.LogError(
                    new InvalidOperationException(
                        string.Format(
                            "A problem occurred while trying to install the NuGet package {0}.{1}" +
                            "You can try to update your NuGet client or install the packages manually.{1}",
                            message,
                            Environment.NewLine),
                        ex));
            }
        }

        /// <summary>
        /// Matches on id alone with a case-sensitive comparison, whatever the installed version.
        /// </summary>
        public bool IsPackageInstalled(string package)
        {
            return Packages.Any(p => string.Compare(package, p.Id) == 0);
        }
    }
}
