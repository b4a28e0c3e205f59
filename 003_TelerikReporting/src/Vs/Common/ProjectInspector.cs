/*
 * Checks whether a project can take the Report Viewer item. VerifyProject tests the target
 * framework and the reporting assembly versions against the product for a given version.
 * TryBuildProject offers to build the project when it is not up to date, and a nested listener
 * shows a wait cursor while the build runs. Results go to the tracer taken from the service
 * provider as well as to the return values.
 */
namespace Telerik.Reporting.Vs.Common
{
    using System;
    using System.ComponentModel.Design;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using EnvDTE;

    /// <summary>
    /// The target project should be build before continue with adding the Report Viewer item.
    /// </summary>
    class ProjectInspector
    {
        private readonly EnvDTE.Project project;
        private readonly IServiceProvider provider;
        private readonly IUIService uiService;
        private readonly ITracer tracer;

        public ProjectInspector(EnvDTE.Project project, IServiceProvider provider, IUIService uiService)
        {
            this.project = project;
            this.provider = provider;
            this.uiService = uiService;
            // The tracer must be registered with the provider, since every check writes through
            // it.
            this.tracer = (ITracer)provider.GetService(typeof(ITracer));
        }

        /// <summary>
        /// Both checks run and log on their own before their results are combined, so a failure of
        /// the first does not hide the second.
        /// </summary>
        public bool VerifyProject(string currentVersion)
        {
            bool result = true;

            // The product for the given version may be null; the framework check then passes through
            // its catch, and the version check has nothing to compare with.
            Product product = new ProductList().GetProduct(currentVersion);

            bool isFrameworkSupported = IsFrameworkSupported(product);
            result &= isFrameworkSupported;
            tracer.LogError(!isFrameworkSupported, false, "Framework is not supported. Check out Telerik Reporting System Requirement.");

            bool verifyTelerikReportingVersion = VerifyTelerikReportingVersion(product);
            result &= verifyTelerikReportingVersion;
            tracer.LogError(!verifyTelerikReportingVersion, false, "Incorrect version. The target project is using different Telerik Reporting version. Before adding this template the project should be upgraded with the Upgrade Wizard or you should choose item template for the correct Telerik Reporting version.");

            return result;
        }

        public bool TryBuildProject()
        {
            if (project.IsUpToDate())
            {
                return true;
            }

            // Only OK starts a build; any other answer returns false.
            if (DialogResult.OK == uiService.ShowMessage("The target project should be build before continue with adding the Report Viewer item.", "Build the current project?", MessageBoxButtons.OKCancel))
            {
                // Returns true once the build has been started, without looking at its outcome.
                new SolutionBuildHelper(new SolutionBuildListener(this.tracer), this.provider).Start();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Passes when the target version is at least the product's minimum and the profile is not
        /// Client, compared ignoring case. For example, 4.0 with the Client profile fails even when
        /// 4.0 is the minimum, while 4.5 with no profile passes against 4.0. No moniker, or any
        /// exception, counts as supported.
        /// </summary>
        private bool IsFrameworkSupported(Product product)
        {            
            try
            {
                tracer.Trace("Check Framework Support");

                tracer.LogWarning(project == null, "Project is not available.");
                tracer.LogWarning(project.Properties == null, "Project properties are not available.");

                var targetFrameworkMoniker = project.GetFrameworkMoniker();
                if(null != targetFrameworkMoniker)
                {
                    return (
                        Version.Parse(targetFrameworkMoniker.Version) >= product.MinimumFrameworkVersion &&
                        (targetFrameworkMoniker.Profile == null || !targetFrameworkMoniker.Profile.Equals("Client", StringComparison.InvariantCultureIgnoreCase))
                        );
                }
            }
            catch (Exception ex)
            {
                tracer.LogError(ex);
            }
            return true;            
        }

        private bool VerifyTelerikReportingVersion(Product product)
        {
            return product == null || project.VerifyReferences(
                (assemblyName) =>
                    {
                        var result = assemblyName == null ||
                            assemblyName.Version == null ||
                            !product.Assemblies.Contains(assemblyName) ||
                                product.Version == assemblyName.Version;

                        // Each reference is traced with its name, its version and the result, so
                        // the log shows how each one was judged.
                        tracer.Trace("Assembly name is null: {0}", assemblyName == null);
                        if(assemblyName != null)
                        {
                            tracer.Trace("Assembly : {0}", assemblyName.Name);
                            tracer.Trace("Assembly Version: {0}", assemblyName.Version);
                        }
                        tracer.Trace("Product Version: {0}", product.Version);
                        tracer.Trace("Verify Telerik Reporting Version: {0}", result);

                        return result;
                    });
        }

        #region Inner Class
        /// <summary>
        /// Receives the build start and end events and keeps a wait cursor up in between; the
        /// cursor is also released when the listener is disposed.
        /// </summary>
        class SolutionBuildListener : ISolutionBuildListener, IDisposable
        {
            private readonly ITracer tracer;
            private WaitCursor waitCursor;

            public SolutionBuildListener(ITracer tracer)
            {
                this.tracer = tracer;
            }

            void ISolutionBuildListener.OnBuildStarted()
            {
                this.tracer.Trace("Build Started");
                // The ?? stops a second start event from creating a wait cursor that would save
                // the wait cursor itself as the one to restore.
                waitCursor = waitCursor ?? new WaitCursor();
            }

            void ISolutionBuildListener.OnBuildCompleted(bool success)
            {
                this.tracer.Trace("Build Completed");
                this.DisposeWaitCursor();
            }

            void IDisposable.Dispose()
            {
                this.tracer.Trace("Dispose wait cursor.");
                this.DisposeWaitCursor();
            }

            /// <summary>
            /// Can run more than once: the field is cleared, so the saved cursor is restored only
            /// once.
            /// </summary>
            private void DisposeWaitCursor()
            {
                if (waitCursor != null)
                {
                    ((IDisposable)waitCursor).Dispose();
                    waitCursor = null;
                }
            }

            class WaitCursor : IDisposable
            {
                /// <summary>
                /// The field initializer runs before the constructor body, so the cursor in use is
                /// saved before the wait cursor replaces it.
                /// </summary>
                private Cursor cursor = Cursor.Current;

                public WaitCursor()
                {
                    Cursor.Current = Cursors.WaitCursor;
                }

                void IDisposable.Dispose()
                {
                    Cursor.Current = cursor;
                }
            }
        }
        #endregion   
    }
}
