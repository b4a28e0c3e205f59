/*
 * Hosts an upgrade wizard inside Visual Studio and decides when to open it, either on request or
 * automatically when an opened project needs an upgrade. The constructor subscribes to solution
 * and load events and reads the auto-start flag from the current user's registry. Each opened
 * project is checked once; if a check happens while a solution is still loading, the start is held
 * in autoStartPending until the load finishes. The actual start is then deferred to the next
 * Application.Idle, which opens the dialog and saves the flag back to the registry.
 */
namespace Telerik.Reporting.UpgradeWizard
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel.Design;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using EnvDTE;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
    using Telerik.Reporting.Vs.Common;
    using Microsoft.Win32;
    using System.Windows.Forms.Design;

    internal class UpgradeWizardHost : IServiceProvider, IAutoStartService, IVsSolutionEvents, IVsSolutionLoadEvents, IDisposable
    {
        private const string DialogCaption = "Telerik Reporting Upgrade Wizard";
        private const string AutoStartPath = @"Software\Telerik\Reporting";
        private const string AutoStartItem = "UpgradeWizardAutoStart";

        /// <summary>
        /// Its verdict on an opened project decides whether auto-start fires, and its latest
        /// version becomes the dialog's default on auto-start.
        /// </summary>
        private readonly ProjectAnalyzer projectAnalyzer;
        /// <summary>
        /// Maps each opened project's full path to its name, so a project is analyzed at most once
        /// until the solution closes and the map is cleared.
        /// </summary>
        private readonly StringDictionary openedProjects;

        private IServiceProvider serviceProvider;
        /// <summary>
        /// Returned by AdviseSolutionEvents and needed by UnadviseSolutionEvents to end the same
        /// subscription.
        /// </summary>
        private uint solutionEventsCookie;
        private bool autoStartEnabled;
        /// <summary>
        /// Set when a project needing an upgrade was found during solution load; it also stops
        /// further projects being analyzed until the load-complete handler consumes it.
        /// </summary>
        private bool autoStartPending;
        /// <summary>
        /// True from OnBeforeOpenSolution until OnSolutionLoaded, so projects opened in that span
        /// only mark the start as pending.
        /// </summary>
        private bool solutionLoadInProgress;

        #region IAutoStartService Members

        /// <summary>
        /// Exposed to the dialog through GetService, and persisted when the wizard closes and on
        /// Dispose.
        /// </summary>
        bool IAutoStartService.AutoStartEnabled
        {
            get
            {
                return this.autoStartEnabled;
            }
            set
            {
                this.autoStartEnabled = value;
            }
        }

        #endregion

        public UpgradeWizardHost(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            this.openedProjects = new StringDictionary();
            this.projectAnalyzer = new ProjectAnalyzer();
            // Failures here are only traced, so the host is still usable; if subscribing throws,
            // the registry is not read and auto-start stays false.
            try
            {
                this.SubscribeSolutionEvents();
                this.LoadRegistrySettings();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        public void StartUpgradeWizard()
        {
            this.StartUpgradeWizard(null);
        }

        private void AutoStartUpgradeWizard()
        {
            // Deferring to Idle lets the current solution event finish before a modal dialog
            // opens.
            Application.Idle += this.IdleStartUpgradeWizard;
        }

        private void IdleStartUpgradeWizard(object sender, EventArgs eventArgs)
        {
            // Unsubscribing first makes the handler run once per AutoStartUpgradeWizard call.
            Application.Idle -= this.IdleStartUpgradeWizard;
            Version latestVersion = this.projectAnalyzer.GetLatestVersion();
            this.StartUpgradeWizard(latestVersion);
        }

        /// <summary>
        /// A null defaultVersion is what the manual entry point passes; auto-start passes the
        /// analyzer's latest version instead.
        /// </summary>
        private void StartUpgradeWizard(Version defaultVersion)
        {
            if (!this.VerifySolution())
            {
                this.ShowMessage("Please open a solution before running this wizard!");
                // Returning here also skips saving the registry settings.
                return;
            }

            // The form receives this host as its service provider, so it can reach
            // IAutoStartService through GetService.
            using (UpgradeWizardForm dialog = new UpgradeWizardForm(this))
            {
                dialog.Version = defaultVersion;

                try
                {
                    this.ShowDialog(dialog);
                }
                catch (Exception e)
                {
                    // Errors from the dialog are shown to the user rather than thrown, and the
                    // settings below are still saved.
                    this.ShowError(e.Message);
                }
            }

            // Saving after the dialog closes persists any change made to AutoStartEnabled while it
            // was open.
            this.SaveRegistrySettings();
        }

        /// <summary>
        /// True only when DTE is available and its solution is open; a missing DTE or solution
        /// counts as no solution.
        /// </summary>
        private bool VerifySolution()
        {
            DTE dte = this.serviceProvider.GetService(typeof(DTE)) as DTE;
            if (dte == null)
            {
                return false;
            }
            Solution solution = dte.Solution;
            if (solution == null)
            {
                return false;
            }
            return solution.IsOpen;
        }

        /// <summary>
        /// Uses the host's IUIService when present so the dialog is parented by the IDE; otherwise
        /// it falls back to a plain modal dialog.
        /// </summary>
        private void ShowDialog(Form dialogForm)
        {
            IUIService uiService = (IUIService)this.serviceProvider.GetService(typeof(IUIService));
            if (uiService != null)
            {
                uiService.ShowDialog(dialogForm);
            }
            else
            {
                dialogForm.ShowDialog();
            }
        }

        private void ShowMessage(string messageText)
        {
            IUIService uiService = (IUIService)this.serviceProvider.GetService(typeof(IUIService));
            if (uiService != null)
            {
                uiService.ShowMessage(messageText);
            }
            else
            {
                MessageBox.Show(messageText, DialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ShowError(string messageText)
        {
            IUIService uiService = (IUIService)this.serviceProvider.GetService(typeof(IUIService));
            if (uiService != null)
            {
                uiService.ShowError(messageText);
            }
            else
            {
                MessageBox.Show(messageText, DialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void LoadRegistrySettings()
        {
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(AutoStartPath))
            {
                if (registryKey != null)
                {
                    // A missing value defaults to true, so a user with the key but no value gets
                    // auto-start enabled; a missing key leaves the field false.
                    object value = registryKey.GetValue(AutoStartItem, true);
                    this.autoStartEnabled = Convert.ToBoolean(value);
                }
            }
        }

        private void SaveRegistrySettings()
        {
            // CreateSubKey opens the key or creates it, so the first save also creates the key
            // path.
            using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(AutoStartPath))
            {
                if (registryKey != null)
                {
                    registryKey.SetValue(AutoStartItem, this.autoStartEnabled, RegistryValueKind.DWord);
                }
            }
        }

        private void SubscribeSolutionEvents()
        {
            IVsSolution solution = this.serviceProvider.GetService(typeof(SVsSolution)) as IVsSolution;
            if (solution != null)
            {
                solution.AdviseSolutionEvents(this, out this.solutionEventsCookie);
            }
        }

        private void UnsubscribeSolutionEvents()
        {
            IVsSolution solution = this.serviceProvider.GetService(typeof(SVsSolution)) as IVsSolution;
            if (solution != null)
            {
                solution.UnadviseSolutionEvents(this.solutionEventsCookie);
            }
        }

        /// <summary>
        /// Reads the automation object of the hierarchy's root item; hierarchies whose object is
        /// not an EnvDTE Project yield null and are ignored by the caller.
        /// </summary>
        private static Project GetProject(IVsHierarchy hierarchy)
        {
            object projectObject = null;
            hierarchy.GetProperty((uint)VSConstants.VSITEMID.Root, (int)__VSHPROPID.VSHPROPID_ExtObject, out projectObject);

            return projectObject as Project;
        }

        public void Dispose()
        {
            // Clearing serviceProvider at the end makes a second Dispose call do nothing.
            if (this.serviceProvider != null)
            {
                try
                {
                    this.UnsubscribeSolutionEvents();
                    this.SaveRegistrySettings();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
                this.serviceProvider = null;
            }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            // Answered by this host itself, before the null check, so it still works after
            // Dispose; every other service is forwarded to the IDE provider, or null once
            // disposed.
            if (serviceType == typeof(IAutoStartService))
            {
                return this;
            }

            if (this.serviceProvider == null)
            {
                return null;
            }

            return this.serviceProvider.GetService(serviceType);
        }

        #region IVsSolutionEvents Members

        int IVsSolutionEvents.OnAfterCloseSolution(object reserved)
        {
            if (this.openedProjects.Count > 0)
            {
                this.openedProjects.Clear();
            }
            return VSConstants.S_OK;
        }

        #endregion

        #region IVsSolutionLoadEvents Members

        int IVsSolutionLoadEvents.OnBeforeOpenSolution(string pszSolutionFilename)
        {
            this.solutionLoadInProgress = true;
            return VSConstants.S_OK;
        }

        #endregion

        #region IVsSolutionEvents Members

        /// <summary>
        /// Example: opening a three-project solution whose first project needs an upgrade sets
        /// autoStartPending, the other two skip the analyzer, and the wizard is queued once when
        /// the load completes.
        /// </summary>
        int IVsSolutionEvents.OnAfterOpenProject(IVsHierarchy hierarchy, int added)
        {
            if (this.autoStartEnabled)
            {
                try
                {
                    Project project = UpgradeWizardHost.GetProject(hierarchy);
                    // Projects whose path is already in openedProjects are skipped, so reloading
                    // one does not trigger a second check.
                    if (project != null &&
                        !openedProjects.ContainsKey(project.FullName))
                    {
                        this.openedProjects.Add(project.FullName, project.Name);
                        if (!this.autoStartPending && this.projectAnalyzer.IsUpgradeRequired(project))
                        {
                            // A zero added flag means the project opened with its solution rather
                            // than being added to an already open one; both that and an ongoing
                            // load wait for OnSolutionLoaded.
                            if (added == 0 || this.solutionLoadInProgress)
                            {
                                this.autoStartPending = true;
                            }
                            else
                            {
                                // A project added to a solution that is already loaded starts the
                                // wizard at the next idle without waiting.
                                this.AutoStartUpgradeWizard();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
            }

            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnAfterOpenSolution(object reserved, int newSolution)
        {
            string hostVersion = DTEHelper.GetHostVersion(this);

            // Only when the host version string starts with "10" does this event count as load
            // completion; other hosts signal it through OnAfterBackgroundSolutionLoadComplete.
            if (hostVersion != null && hostVersion.StartsWith("10"))
            {
                this.OnSolutionLoaded();
            }

            return VSConstants.S_OK;
        }

        #endregion

        #region IVsSolutionLoadEvents Members

        int IVsSolutionLoadEvents.OnAfterBackgroundSolutionLoadComplete()
        {
            this.OnSolutionLoaded();
            return VSConstants.S_OK;
        }

        #endregion

        /// <summary>
        /// Ends the loading phase and queues any pending start once, clearing the flag first so it
        /// cannot fire again for the same load.
        /// </summary>
        private void OnSolutionLoaded()
        {
            this.solutionLoadInProgress = false;

            if (this.autoStartPending)
            {
                this.autoStartPending = false;
                try
                {
                    this.AutoStartUpgradeWizard();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
            }
        }

        #region IVsSolutionEvents Members

        /// <summary>
        /// The remaining solution and load callbacks only acknowledge the event; the interfaces
        /// require them.
        /// </summary>
        int IVsSolutionEvents.OnAfterLoadProject(IVsHierarchy stubHierarchy, IVsHierarchy realHierarchy)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnBeforeCloseProject(IVsHierarchy hierarchy, int removed)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnBeforeCloseSolution(object reserved)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnBeforeUnloadProject(IVsHierarchy realHierarchy, IVsHierarchy stubHierarchy)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnQueryCloseProject(IVsHierarchy hierarchy, int removing, ref int cancel)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnQueryCloseSolution(object reserved, ref int cancel)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnQueryUnloadProject(IVsHierarchy realHierarchy, ref int cancel)
        {
            return VSConstants.S_OK;
        }

        #endregion

        #region IVsSolutionLoadEvents Members

        int IVsSolutionLoadEvents.OnBeforeBackgroundSolutionLoadBegins()
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionLoadEvents.OnAfterLoadProjectBatch(bool fIsBackgroundIdleBatch)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionLoadEvents.OnBeforeLoadProjectBatch(bool fIsBackgroundIdleBatch)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionLoadEvents.OnQueryBackgroundLoadProjectBatch(out bool pfShouldDelayLoadToNextIdle)
        {
            // False asks the IDE not to postpone background project batches.
            pfShouldDelayLoadToNextIdle = false;
            return VSConstants.S_OK;
        }

        #endregion
    }
}
