// Part of the Visual Studio stand-in (Visual Studio itself can't run here): the shell that hosts a
// package. It answers the services that the SDK's AsyncPackage and the product's package ask for
// (task scheduler, activity log, shell, solution, UI shell with tool window frames, DTE, IUIService,
// analytics), loads a package as Visual Studio does, and raises the shell's and the solution's
// events. Only the members that are called answer; the others throw.
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Threading;
    using Telerik.Reporting.Interfaces;
    using IAsyncServiceProvider = Microsoft.VisualStudio.Shell.Interop.COMAsyncServiceProvider.IAsyncServiceProvider;
    using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

    /// <summary>The task scheduler service's two interfaces, for one stand-in object.</summary>
    public interface ITaskSchedulerStandIn : IVsTaskSchedulerService, IVsTaskSchedulerService2
    {
    }

    /// <summary>A task as the SDK expects it: joinable, with blocking-wait events.</summary>
    public interface ITaskStandIn : IVsTask, IVsTaskJoinableTask, IVsTaskEvents
    {
    }

    /// <summary>A tool window frame.</summary>
    public interface IFrameStandIn : IVsWindowFrame, IVsWindowFrame2
    {
    }

    public class Shell : IOleServiceProvider
    {
        private readonly Dictionary<Guid, object> services = new Dictionary<Guid, object>();
        private readonly Dictionary<uint, IVsShellPropertyEvents> shellSinks = new Dictionary<uint, IVsShellPropertyEvents>();
        private readonly Dictionary<uint, object> solutionSinks = new Dictionary<uint, object>();
        private readonly JoinableTaskContext joinableTaskContext;
        private readonly TaskScheduler mainThreadScheduler;
        private uint lastCookie;

        /// <summary>Call on the main thread: it becomes the shell's UI thread. No solution is open.</summary>
        public Shell()
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }
            this.joinableTaskContext = new JoinableTaskContext(Thread.CurrentThread, SynchronizationContext.Current);
            // Each shell is a new Visual Studio: the SDK's cached context of an earlier one goes.
            typeof(ThreadHelper).GetField("_joinableTaskContextCache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            this.mainThreadScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            this.Dte = new DteStandIn(null);
            this.Analytics = new Analytics();
            this.UIService = new UIServiceStandIn();

            this.Add(typeof(SVsTaskSchedulerService), StandIn.Create<ITaskSchedulerStandIn>(new Members
            {
                ["GetAsyncTaskContext"] = a => this.joinableTaskContext,
                ["GetTaskScheduler"] = a => this.Scheduler((uint)a[0]),
                ["CreateTaskCompletionSource"] = a => this.CreateCompletionSource(),
            }));
            // The entry type in a[0] is dropped and only "source: description" goes to Trace,
            // unlike Visual Studio's activity log, which keeps each entry's type.
            this.Add(typeof(SVsActivityLog), StandIn.Create<IVsActivityLog>(new Members
            {
                ["LogEntry"] = a => { System.Diagnostics.Trace.WriteLine(a[1] + ": " + a[2]); return VSConstants.S_OK; },
            }));
            this.Add(typeof(SVsShell), StandIn.Create<IVsShell>(new Members
            {
                ["AdviseShellPropertyChanges"] = a => { a[1] = this.Advise(this.shellSinks, (IVsShellPropertyEvents)a[0]); return VSConstants.S_OK; },
                ["UnadviseShellPropertyChanges"] = a => { this.shellSinks.Remove((uint)a[0]); return VSConstants.S_OK; },
                ["GetProperty"] = a =>
                {
                    // Only VSSPROPID_Zombie is answered, and every other shell property gives
                    // E_NOTIMPL, where Visual Studio's shell answers many.
                    a[1] = (int)a[0] == (int)__VSSPROPID.VSSPROPID_Zombie ? (object)this.Zombie : null;
                    return a[1] == null ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
                },
            }));
            this.Add(typeof(SVsSolution), StandIn.Create<IVsSolution>(new Members
            {
                ["AdviseSolutionEvents"] = a => { a[1] = this.Advise(this.solutionSinks, a[0]); return VSConstants.S_OK; },
                ["UnadviseSolutionEvents"] = a => { this.solutionSinks.Remove((uint)a[0]); return VSConstants.S_OK; },
                ["GetProperty"] = a =>
                {
                    // Only VSPROPID_IsSolutionOpen is answered, and every other solution property
                    // gives E_NOTIMPL.
                    a[1] = (int)a[0] == (int)__VSPROPID.VSPROPID_IsSolutionOpen ? (object)this.Dte.Solution.IsOpen : null;
                    return a[1] == null ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
                },
            }));
            this.Add(typeof(SVsUIShell), StandIn.Create<IVsUIShell>(new Members
            {
                ["CreateToolWindow"] = a => { a[9] = this.CreateFrame(a[2], (Guid)a[4], (string)a[7]); return VSConstants.S_OK; },
            }));
            this.Add(typeof(SDTE), this.Dte.Dte);
            this.Add(typeof(EnvDTE.DTE), this.Dte.Dte);
            this.Add(typeof(IUIService), this.UIService);
            this.Add(typeof(IAnalytics), this.Analytics);

            ServiceProvider.CreateFromSetSite(this);
        }

        public DteStandIn Dte { get; private set; }

        internal Analytics Analytics { get; private set; }

        public UIServiceStandIn UIService { get; private set; }

        /// <summary>True until the shell has left its zombie state (it has finished starting).</summary>
        public bool Zombie { get; private set; } = true;

        /// <summary>The tool windows' frames, by their persistence guid.</summary>
        public Dictionary<Guid, ToolWindowFrame> ToolWindows { get; } = new Dictionary<Guid, ToolWindowFrame>();

        private void Add(Type serviceType, object service)
        {
            this.services[serviceType.GUID] = service;
        }

        private uint Advise<T>(Dictionary<uint, T> sinks, T sink)
        {
            sinks[++this.lastCookie] = sink;
            return this.lastCookie;
        }

        int IOleServiceProvider.QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            object service;
            if (!this.services.TryGetValue(guidService, out service))
            {
                ppvObject = IntPtr.Zero;
                return VSConstants.E_NOINTERFACE;
            }
            // riid is ignored, so the service's IUnknown comes back whatever interface was asked
            // for, where a COM service provider returns a pointer to the requested interface.
            ppvObject = Marshal.GetIUnknownForObject(service);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Loads the package as Visual Studio does: the site, then the asynchronous
        /// initialization, waited for on the UI thread.
        /// </summary>
        public T LoadPackage<T>() where T : IVsPackage, new()
        {
            var package = new T();
            var asyncServiceProvider = StandIn.Create<IAsyncServiceProvider>(new Members
            {
                ["QueryServiceAsync"] = a =>
                {
                    object service;
                    this.services.TryGetValue((Guid)a[0], out service);
                    return this.Completed(service);
                },
            });
            var proffer = StandIn.Create<IProfferAsyncService>(new Members { ["GetServiceProgressCallback"] = a => null });
            var progress = StandIn.Create<IAsyncProgressCallback>(new Members());
            ErrorHandler.ThrowOnFailure(package.SetSite(this));
            IVsTask initialization = ((IAsyncLoadablePackageInitialize)package).Initialize(asyncServiceProvider, proffer, progress);
            this.WaitOnUIThread(() => initialization.IsCompleted);
            initialization.GetResult();
            return package;
        }

        /// <summary>Lets the UI thread run what is queued for it until the condition holds.</summary>
        public void WaitOnUIThread(Func<bool> condition)
        {
            while (!condition())
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>The shell has finished starting.</summary>
        public void LeaveZombieState()
        {
            this.Zombie = false;
            foreach (IVsShellPropertyEvents sink in this.shellSinks.Values.ToList())
            {
                sink.OnShellPropertyChange((int)__VSSPROPID.VSSPROPID_Zombie, false);
            }
        }

        /// <summary>
        /// Opens the solution as a user does in a running Visual Studio, with its events: before
        /// open, each project opened, after open, and the end of the background load.
        /// </summary>
        public void OpenSolution(string solutionFile)
        {
            this.Dte.Open(solutionFile);
            // Only these four events are raised. OnBeforeOpenProject, OnAfterLoadProjectBatch and
            // OnBeforeBackgroundSolutionLoadBegins never come, unlike a solution opened in Visual
            // Studio.
            this.ForEachSink<IVsSolutionLoadEvents>(sink => sink.OnBeforeOpenSolution(this.Dte.SolutionFile));
            foreach (EnvDTE.Project project in this.Dte.Projects)
            {
                var hierarchy = StandIn.Create<IVsHierarchy>(new Members
                {
                    ["GetProperty"] = a =>
                    {
                        // Only ExtObject is answered, and the item id in a[0] is ignored, so every
                        // item gives the project itself. In Visual Studio, each item gives its own
                        // automation object.
                        a[2] = (int)a[1] == (int)__VSHPROPID.VSHPROPID_ExtObject ? project : null;
                        return a[2] == null ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
                    },
                });
                this.ForEachSink<IVsSolutionEvents>(sink => sink.OnAfterOpenProject(hierarchy, 0));
            }
            this.ForEachSink<IVsSolutionEvents>(sink => sink.OnAfterOpenSolution(null, 0));
            this.ForEachSink<IVsSolutionLoadEvents>(sink => sink.OnAfterBackgroundSolutionLoadComplete());
        }

        private void ForEachSink<T>(Func<T, int> raise)
        {
            foreach (T sink in this.solutionSinks.Values.OfType<T>().ToList())
            {
                raise(sink);
            }
        }

        private TaskScheduler Scheduler(uint context)
        {
            switch ((__VSTASKRUNCONTEXT)context)
            {
                // All four UI-thread contexts share one scheduler with no priority between them,
                // unlike Visual Studio's background and idle priorities.
                case __VSTASKRUNCONTEXT.VSTC_UITHREAD_SEND:
                case __VSTASKRUNCONTEXT.VSTC_UITHREAD_BACKGROUND_PRIORITY:
                case __VSTASKRUNCONTEXT.VSTC_UITHREAD_IDLE_PRIORITY:
                case __VSTASKRUNCONTEXT.VSTC_UITHREAD_NORMAL_PRIORITY:
                    return this.mainThreadScheduler;
                // This also catches VSTC_CURRENTCONTEXT, which runs on the thread pool here
                // instead of on the calling context as in Visual Studio.
                default:
                    return TaskScheduler.Default;
            }
        }

        private IVsTaskCompletionSource CreateCompletionSource()
        {
            var source = new TaskCompletionSource<object>();
            ITaskStandIn task = this.Wrap(source.Task);
            return StandIn.Create<IVsTaskCompletionSource>(new Members
            {
                ["get_Task"] = a => task,
                ["SetResult"] = a => { source.TrySetResult(a[0]); return null; },
            });
        }

        private ITaskStandIn Completed(object result)
        {
            var source = new TaskCompletionSource<object>();
            source.SetResult(result);
            return this.Wrap(source.Task);
        }

        private ITaskStandIn Wrap(Task<object> task)
        {
            ITaskStandIn wrapper = null;
            // Handlers for the blocking-wait events are dropped and never raised, and
            // AssociateJoinableTask keeps nothing; a Visual Studio task raises OnMarkedAsBlocking.
            wrapper = StandIn.Create<ITaskStandIn>(new Members
            {
                ["get_IsCompleted"] = a => task.IsCompleted,
                ["GetResult"] = a => task.GetAwaiter().GetResult(),
                ["AssociateJoinableTask"] = a => null,
                ["remove_OnBlockingWaitEnd"] = a => null,
                ["add_OnMarkedAsBlocking"] = a => null,
                ["remove_OnMarkedAsBlocking"] = a => null,
                ["ContinueWith"] = a => this.ContinueWith(task, wrapper, (uint)a[0], (IVsTaskBody)a[1]),
            });
            return wrapper;
        }

        private ITaskStandIn ContinueWith(Task<object> task, IVsTask parent, uint context, IVsTaskBody body)
        {
            ITaskStandIn continuation = null;
            continuation = this.Wrap(task.ContinueWith(t =>
            {
                object result;
                body.DoWork(continuation, 1, new[] { parent }, out result);
                return result;
            }, CancellationToken.None, TaskContinuationOptions.None, this.Scheduler(context)));
            return continuation;
        }

        private IFrameStandIn CreateFrame(object pane, Guid persistenceSlot, string caption)
        {
            var frame = new ToolWindowFrame(caption, (pane as WindowPane)?.Window as Control);
            this.ToolWindows[persistenceSlot] = frame;
            return frame.Frame;
        }
    }

    /// <summary>
    /// A tool window's frame: its pane's control, which the host shows (Visual Studio's WPF pane
    /// hosting can't run here).
    /// </summary>
    public class ToolWindowFrame
    {
        public ToolWindowFrame(string caption, Control control)
        {
            this.Caption = caption;
            this.Control = control;
            // SetProperty keeps nothing and Advise gives cookie 1 to every sink, where a Visual
            // Studio frame stores the properties set on it.
            this.Frame = StandIn.Create<IFrameStandIn>(new Members
            {
                ["SetProperty"] = a => VSConstants.S_OK,
                ["Advise"] = a => { a[1] = 1u; return VSConstants.S_OK; },
                ["Unadvise"] = a => VSConstants.S_OK,
            });
        }

        public IFrameStandIn Frame { get; private set; }

        public string Caption { get; private set; }

        public Control Control { get; private set; }
    }

    /// <summary>
    /// The shell's IUIService: messages and questions are kept and shown in message boxes, whose
    /// answer is returned; a test sets Answer to answer them itself, without a box. A dialog is
    /// shown.
    /// </summary>
    public class UIServiceStandIn : IUIService
    {
        public List<string> Messages { get; } = new List<string>();

        /// <summary>Set by a test: the answer to every message and question.</summary>
        public DialogResult? Answer { get; set; }

        private DialogResult Say(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            this.Messages.Add(text);
            return this.Answer ?? MessageBox.Show(text, caption, buttons, icon);
        }

        public void ShowMessage(string message) { this.ShowMessage(message, string.Empty); }

        public void ShowMessage(string message, string caption) { this.Say(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information); }

        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
        {
            return this.Say(message, caption, buttons, MessageBoxIcon.Question);
        }

        public void ShowError(string message) { this.Say(message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error); }

        public void ShowError(Exception ex) { this.ShowError(ex.Message); }

        public void ShowError(Exception ex, string message) { this.ShowError(message); }

        public DialogResult ShowDialog(Form form) { return form.ShowDialog(); }

        public bool CanShowComponentEditor(object component) { throw new NotImplementedException(); }

        public IWin32Window GetDialogOwnerWindow() { throw new NotImplementedException(); }

        public void SetUIDirty() { throw new NotImplementedException(); }

        public bool ShowComponentEditor(object component, IWin32Window parent) { throw new NotImplementedException(); }

        public bool ShowToolWindow(Guid toolWindow) { throw new NotImplementedException(); }

        /// <summary>
        /// The dictionary is empty here, with no DialogFont or HighlightColor entry, which are the
        /// styles that the IUIService documentation says a host gives.
        /// </summary>
        public System.Collections.IDictionary Styles { get; } = new System.Collections.Hashtable();
    }
}
