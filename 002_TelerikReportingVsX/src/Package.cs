/*
 * Background-loaded Visual Studio package. It creates the three explorer tool windows, registers
 * the upgrade wizard, MCP server and Copilot instruction commands, and tracks use of Reporting
 * components when a solution opens or a document is saved. InitializeAsync sets everything up in
 * order: tool windows, frame provider service, upgrade wizard host, the DTE, the MCP configuration
 * manager, the commands, then the solution and document subscriptions. Dte has to be set before
 * the steps that read it. If any step throws, the remaining steps are skipped and the exception is
 * only written to trace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;
using EnvDTE80;
using Microsoft.VisualStudio.OLE.Interop;
using Telerik.Reporting.UpgradeWizard;
using Telerik.Reporting.Vs.Common;
using Telerik.Reporting.Vs.Common.CodingAssistants;
using Telerik.Reporting.Vs.Common.Helpers;
using Telerik.Reporting.Vs.Common.ProjectListing;
using Telerik.Reporting.Vs.Common.ProjectManagement;
using Telerik.Reporting.Vs.Common.VisualStudio;
using Telerik.Reporting.VsX.Tracking;
using Telerik.Reporting.VsX.Tracking.Helpers;

namespace Telerik.Reporting.VsX
{
    /// <summary>
    /// Allows background loading, registers the menu resources and the three tool windows, and
    /// auto-loads the package in the background under the UI context given by the GUID.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]
    [InstalledProductRegistration("#110", "#112", "4.20.0.492", IconResourceID = 400)]
    [Guid(Guids.Telerik_Reporting_VsPackagePkg)]    
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [ProvideMenuResource(1000, 1)]
    [ProvideToolWindow(typeof(DataExplorerToolWindow))]
    [ProvideToolWindow(typeof(ReportExplorerToolWindow))]
    [ProvideToolWindow(typeof(GroupExplorerToolWindow))]
    [ProvideAutoLoad("ADFC4E64-0397-11D1-9F4E-00A0C911004F", PackageAutoLoadFlags.BackgroundLoad)]
    public sealed class Package : AsyncPackage, IVsShellPropertyEvents
    {
        /// <summary>
        /// Each static CommandID pairs the command-set GUID with an id from CommandsIdList.
        /// </summary>
        private static readonly CommandID upgradeWizardCmdId = new CommandID(Guids.guidTelerik_Reporting_VsPackageCmdSet, CommandsIdList.CmdidUpgradeWizard);

        private static readonly CommandID addMCPServerForSolution = new CommandID(Guids.guidTelerik_Reporting_VsPackageCmdSet, CommandsIdList.ConfigureMCPServerForSolution);

        private static readonly CommandID addMCPServerGlobally = new CommandID(Guids.guidTelerik_Reporting_VsPackageCmdSet, CommandsIdList.ConfigureMCPServerGlobally);

        private static readonly CommandID addUpdateCopilotInstructions = new CommandID(Guids.guidTelerik_Reporting_VsPackageCmdSet, CommandsIdList.AddUpdateCopilotInstructions);

        private UpgradeWizardHost upgradeWizardHost;
        /// <summary>
        /// Cookie returned by AdviseShellPropertyChanges; it is needed to unadvise once the tool
        /// windows are created.
        /// </summary>
        private uint propertyChangeCookie;
        private SolutionMonitor solutionMonitor;
        /// <summary>
        /// Panes created in CreateToolWindow; Dispose disposes them.
        /// </summary>
        private readonly List<ToolWindowPane> toolWindows = new List<ToolWindowPane>();
        /// <summary>
        /// Held in a field because DTE event objects stop raising events once they are collected,
        /// which would silently drop the DocumentSaved handler.
        /// </summary>
        private DocumentEvents documentEvents;

        private VisualStudioInfo visualStudioInfo;

        private ReportingMCPServerConfigurationManager reportingMCPConfigurationManager;
        private OleMenuCommand addMCPServerForSolutionCmd;
        private OleMenuCommand addUpdateCopilotInstructionsCmd;

        public Package()
        {
            // Subscribed in the constructor so that resolution failures that occur during
            // initialization are logged too.
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolveHandler;            
        }

        /// <summary>
        /// Null until InitializeAsync fetches the DTE service; DteSolution, the MCP manager and the
        /// document subscription all read it.
        /// </summary>
        protected EnvDTE.DTE Dte { get; private set; }

        /// <summary>
        /// Only logs failed lookups of assemblies whose names start with "Telerik". Returning null
        /// resolves nothing, so the load still fails or falls to other handlers.
        /// </summary>
        private static Assembly AssemblyResolveHandler(object sender, ResolveEventArgs args)
        {
            if(args.Name.StartsWith("Telerik"))
            {
                Trace.WriteLine("TR: Assembly resolution failed: " + args.Name);
            }
            return null;
        }       

        private void AddUpgradeWizardCmd()
        {
            // If the command service is unavailable, the upgrade wizard command is simply not
            // added.
            var mcs = this.GetService(typeof(IMenuCommandService)) as OleMenuCommandService;

            if (mcs != null)
            {
                OleMenuCommand cmd = new OleMenuCommand(this.OnUpgradeWizard, upgradeWizardCmdId);
                mcs.AddCommand(cmd);
            }
        }

        /// <summary>
        /// Relies on upgradeWizardHost, which InitializeAsync creates before it adds this command.
        /// </summary>
        private void OnUpgradeWizard(object sender, EventArgs e)
        {
            this.upgradeWizardHost.StartUpgradeWizard();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.upgradeWizardHost != null)
                {
                    this.upgradeWizardHost.Dispose();
                    this.upgradeWizardHost = null;
                }

                if (this.toolWindows != null)
                {
                    foreach (ToolWindowPane toolPane in this.toolWindows)
                    {
                        toolPane.Dispose();
                    }
                }
            }

            base.Dispose(disposing);
        }

        private void RegisterToolWindows()
        {
            // Until the shell leaves the zombie state, this package receives property-change
            // callbacks through IVsShellPropertyEvents.
            IVsShell shell = (IVsShell)this.GetService(typeof(SVsShell));
            if (null != shell)
            {
                // Tool windows are created only once the shell leaves the zombie state, in
                // OnShellPropertyChange; a package loaded after that calls it at once.
                shell.AdviseShellPropertyChanges(this, out this.propertyChangeCookie);
                object zombie;
                // A return of 0 is S_OK. false.Equals counts only a boxed false, so a null or
                // non-bool value does not trigger creation.
                if (shell.GetProperty((int)__VSSPROPID.VSSPROPID_Zombie, out zombie) == 0 && false.Equals(zombie))
                {
                    ((IVsShellPropertyEvents)this).OnShellPropertyChange((int)__VSSPROPID.VSSPROPID_Zombie, false);
                }
            }
        }

        /// <summary>
        /// FindToolWindow with id 0 and create set to true returns the single instance, creating it
        /// if needed. A missing pane or frame throws a COMException, which OnShellPropertyChange
        /// catches.
        /// </summary>
        private void CreateToolWindow(Type type)
        {
            ToolWindowPane toolWindowPane = this.FindToolWindow(type, 0, true);
            if ((null == toolWindowPane) || (null == toolWindowPane.Frame))
            {
                throw new COMException("Can not create tool window");
            }
            this.toolWindows.Add(toolWindowPane);
        }

        #region IVsShellPropertyEvents Members

        int IVsShellPropertyEvents.OnShellPropertyChange(int propertyId, object propertyValue)
        {
            // Reacts only when the zombie state turns false. Unadvising first means the three
            // panes are created once, whether this is reached by callback or by the direct call in
            // RegisterToolWindows.
            if (propertyId == (int)__VSSPROPID.VSSPROPID_Zombie && !(bool)propertyValue)
            {
                IVsShell shell = (IVsShell)GetService(typeof(SVsShell));
                if (null != shell)
                {
                    shell.UnadviseShellPropertyChanges(this.propertyChangeCookie);
                }
                // The panes are created in sequence inside one try, so if one fails the later ones
                // are not created. For example, a failure on Data Explorer leaves Report Explorer
                // and Group Explorer uncreated.
                try
                {
                    this.CreateToolWindow(typeof(DataExplorerToolWindow));
                    this.CreateToolWindow(typeof(ReportExplorerToolWindow));
                    this.CreateToolWindow(typeof(GroupExplorerToolWindow));
                }
                catch(Exception ex)
                {
                    Trace.WriteLine(ex);
                }
            }
            // Returns S_OK for every property, whether handled or not.
            return 0;
        }

        #endregion

        private void SubscribeForSolutionEvents()
        {
            // Background solution loads raise OnSolutionOpened. QueryClose calls Deactivate to
            // stop the monitoring started by Activate.
            solutionMonitor = new SolutionMonitor(this);
            solutionMonitor.AfterBackgroundSolutionLoadComplete += OnSolutionOpened;
            solutionMonitor.Activate();            
        }

        /// <summary>
        /// Blocks the calling thread while it switches to the main thread to read Dte.Solution.
        /// This lets thread-pool code such as OnSolutionOpened use it.
        /// </summary>
        protected Solution DteSolution 
        {
            get 
            {
                return ThreadHelper.JoinableTaskFactory.Run(async () =>
                {
                    await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();

                    return Dte.Solution;
                });               
            }
        }

        protected override async Task InitializeAsync(CancellationToken cancellationToken, IProgress<ServiceProgressData> progress)
        {
            try
            {
                await base.InitializeAsync(cancellationToken, progress);

                // Main-thread work starts here: shell services and tool window creation below run
                // on the UI thread.
                await base.JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

                this.RegisterToolWindows();
                // The factory creates ToolWindowsFrameProvider only when a consumer first requests
                // SToolWindowsFrameProvider.
                this.AddService(typeof(SToolWindowsFrameProvider), (container, token, type) => Task.FromResult<object>(new ToolWindowsFrameProvider(this)));

                this.upgradeWizardHost = new UpgradeWizardHost(this);              

                await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();

                // The as-cast yields null if the service is not a DTE, and later steps that read
                // Dte would then throw into the catch below.
                Dte = await GetServiceAsync(typeof(DTE)) as DTE;

                // Receives the Solution object read at this point through DteSolution.
                this.reportingMCPConfigurationManager = new ReportingMCPServerConfigurationManager(this.DteSolution, this);

                this.AddUpgradeWizardCmd();             

                await this.AddMCPServerCommandsAsync();               

                this.SubscribeForSolutionEvents();
                this.SubscribeForDocumentEvents();
                // A solution that is already open when the package loads raises no load event for
                // the monitor subscribed above, so tracking is started directly.
                if (await IsSolutionLoadedAsync())
                {
                    this.InvokeSolutionAlreadyOpenedAction();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("\tError: " + e);
            }
        }

        /// <summary>
        /// If initialization failed before solutionMonitor was created, Deactivate throws and the
        /// error is only traced. The decision on canClose is always left to the base class.
        /// </summary>
        protected override int QueryClose(out bool canClose)
        {
            try
            {
                solutionMonitor.Deactivate();
            }
            catch (Exception e)
            {
                Trace.WriteLine("\tError: " + e);
            }
            return base.QueryClose(out canClose);
        }

        private void InvokeSolutionAlreadyOpenedAction()
        {
            // Passes null sender and arguments; OnSolutionOpened does not read them.
            OnSolutionOpened(null, null);
        }

        /// <summary>
        /// Returns false when the solution service is missing, the property is not a bool, or any
        /// call throws. For example, a null IVsSolution throws a NullReferenceException that the
        /// empty catch turns into false.
        /// </summary>
        private async Task<bool> IsSolutionLoadedAsync()
        {
            var solutionOpened = false;
            try
            {
                await JoinableTaskFactory.SwitchToMainThreadAsync();
                var solution = await GetServiceAsync(typeof(SVsSolution)) as IVsSolution;
                object value = null;
                solution.GetProperty((int) __VSPROPID.VSPROPID_IsSolutionOpen, out value);

                if (value is bool) 
                {
                    solutionOpened = (bool) value;
                }
            }
            catch
            {                
            }
            return solutionOpened;
        }

        private void OnSolutionOpened(object sender, EventArgs e)
        {
            // Runs on the thread pool and is not awaited by the caller. DteSolution marshals to
            // the main thread itself, and the continuation runs only on a fault and does nothing
            // with it.
            Task.Run(async () =>
            {
                var tracker = new ReportingComponentUsedTracker(ReportingProjectSearchersFactory.Create(this.DteSolution), this, this.Dte);
                tracker.Track();

             }).ContinueWith(t =>
            {
            }, TaskContinuationOptions.OnlyOnFaulted);             
        }

        private void SubscribeForDocumentEvents()
        {            
            documentEvents = Dte.Events.get_DocumentEvents();           
            documentEvents.DocumentSaved += DocumentEvents_DocumentSaved;
        }

        /// <summary>
        /// Checks whether the saved document's project is among the Reporting-enabled projects; if
        /// not, it scans the saved file for components and tracks them.
        /// </summary>
        private void DocumentEvents_DocumentSaved(Document savedDocument)
        {
            // A file of no project, such as the solution file, has nothing to track.
            if (savedDocument.ProjectItem == null)
            {
                return;
            }

            var project = savedDocument.ProjectItem.ContainingProject;

            DTEProject dteProject = new DTEProject(this, project);

            // Rebuilds the searchers and the full project list on every save.
            var projectSearchers = ReportingProjectSearchersFactory.Create(this.DteSolution);

            // Matches projects by FullName with a case-sensitive ordinal string comparison.
            var isProjectsContainingTelerikReport = GetTelerikProjects(projectSearchers).FirstOrDefault(p => p.DTEProject.FullName.Equals(dteProject.FullName)) != null;

            if(!isProjectsContainingTelerikReport)
            {
                WebProjectComponentSearcher componentSearcher = new WebProjectComponentSearcher();
                // FileNames[0] is the saved item's own path, so this file is what the searcher
                // scans.
                FileInfo projectFile = new FileInfo(savedDocument.ProjectItem.FileNames[0]);
                var webSiteComponents = componentSearcher.GetComponents(projectFile);
                ReportingComponentUsedTracker tracker = new ReportingComponentUsedTracker(projectSearchers, this, this.Dte);

                NoReferenceProjectWrap dteWebsiteProject = new NoReferenceProjectWrap(dteProject);

                // The returned task is not awaited, so the save handler returns before tracking
                // finishes.
                tracker.TrackComponentsAsync(webSiteComponents, dteWebsiteProject);
            }

        }

        /// <summary>
        /// Concatenates each searcher's results without removing duplicates.
        /// </summary>
        private List<IReportingProjectWrap> GetTelerikProjects(ProjectSearcher[] projectSearchers)
        {
            List<IReportingProjectWrap> allTelerikReportingProjects = new List<IReportingProjectWrap>();
            foreach (ProjectSearcher projectSearcher in projectSearchers)
            {
                allTelerikReportingProjects.AddRange(projectSearcher.GetTelerikReportingEnabledProjects(this));
            }

            return allTelerikReportingProjects;
        }

        private async Task AddMCPServerCommandsAsync()
        {
            if (this.visualStudioInfo == null)
            {
                this.visualStudioInfo = new VisualStudioInfo(this.Dte);
            }

            OleMenuCommandService mcs = await this.GetServiceAsync(typeof(IMenuCommandService)) as OleMenuCommandService;

            // Nothing is registered if the command service is unavailable.
            if (mcs != null)
            {
                // The handlers read reportingMCPConfigurationManager when invoked, not when
                // registered.
                this.addMCPServerForSolutionCmd = new OleMenuCommand((s, e) => this.reportingMCPConfigurationManager.ConfigureMCPServerForSolution(), addMCPServerForSolution);
                // The solution-scoped command and the Copilot instructions command get a status
                // check. The global command is a plain MenuCommand, so it stays visible and
                // enabled.
                this.addMCPServerForSolutionCmd.BeforeQueryStatus += this.OnBeforeQueryStatusSolutionRequired;
                mcs.AddCommand(this.addMCPServerForSolutionCmd);

                var addMCPServerGloballyCmd = new MenuCommand((s, e) => this.reportingMCPConfigurationManager.ConfigureMCPServerGlobally(), addMCPServerGlobally);
                mcs.AddCommand(addMCPServerGloballyCmd);

                this.addUpdateCopilotInstructionsCmd = new OleMenuCommand((s, e) => this.reportingMCPConfigurationManager.UpdateCopilotInstructions(), addUpdateCopilotInstructions);
                this.addUpdateCopilotInstructionsCmd.BeforeQueryStatus += this.OnBeforeQueryStatusSolutionRequired;
                mcs.AddCommand(this.addUpdateCopilotInstructionsCmd);
            }
        }       

        /// <summary>
        /// Shows and enables the command only while a solution is open. JoinableTaskFactory.Run
        /// blocks the status query until the check completes, and any failure hides the command.
        /// </summary>
        private void OnBeforeQueryStatusSolutionRequired(object sender, EventArgs e)
        {
            if (sender is OleMenuCommand oleMenuCommand)
            {
                try
                {
                    var isSolutionOpened = ThreadHelper.JoinableTaskFactory.Run(async () =>
                    {
                        return await IsSolutionLoadedAsync();
                    });
                    oleMenuCommand.Visible = isSolutionOpened;
                    oleMenuCommand.Enabled = isSolutionOpened;
                }
                catch
                {
                    oleMenuCommand.Visible = false;
                    oleMenuCommand.Enabled = false;
                }
            }
        }
    }
}
