/*
 * Base class for the units the upgrade wizard processes. It holds an item's file identity,
 * detected product version, warning and error text, and the flags that choose which of four
 * actions apply. Backup, Restore, Analyze and Upgrade share one shape: stop on cancellation, clear
 * error and warning, return early when the item is not marked for the action, then show progress,
 * call a protected hook, log, and turn any exception into Error text and a false result. Analysis
 * runs lazily the first time IsForUpgrade is read, and its result gates Upgrade. Services are
 * looked up on the UpgradeContext, and each lookup tolerates a missing service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using EnvDTE;
using Telerik.Reporting.UpgradeWizard.Engine.Interfaces;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    internal abstract class UpgradeItem : IUpgradeItem
    {
        private FileType fileType;
        private string fileName;
        private string filePath;
        private string itemName;
        private Version version;
        private string warning;
        private string error;
        private bool selected;
        private bool isForBackup;
        private bool isForRestore;
        private bool isForAnalyze;
        private bool isForUpgrade;

        /// <summary>
        /// Supplies the services, the product list and the target version used by every action.
        /// </summary>
        private readonly UpgradeContext context;

        #region Properties

        public FileType FileType
        {
            get { return this.fileType; }
            protected set { this.fileType = value; }
        }

        public string FileName
        {
            get { return this.fileName; }
            protected set { this.fileName = value; }
        }

        public string FilePath
        {
            get { return this.filePath; }
            protected set { this.filePath = value; }
        }

        public string ItemName
        {
            get { return this.itemName; }
            protected set { this.itemName = value; }
        }

        /// <summary>
        /// Prefers the file name, then the path, then the display name, so progress and log lines
        /// get a label; it is empty only when all three are empty.
        /// </summary>
        public string FullName
        {
            get 
            {
                if (!string.IsNullOrEmpty(this.fileName))
                {
                    return this.fileName;
                }

                if (!string.IsNullOrEmpty(this.filePath))
                {
                    return this.filePath;
                }

                if (!string.IsNullOrEmpty(this.itemName))
                {
                    return this.itemName;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a multi-line summary that leaves out each empty part. When a file name exists,
        /// both its short form and full value are shown and FilePath is omitted, and the final Trim
        /// drops the trailing newline.
        /// </summary>
        public string Description 
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();

                if (!string.IsNullOrEmpty(this.itemName))
                {
                    stringBuilder.AppendFormat("Name: {0}\n", this.itemName);
                }

                if (this.fileType != Engine.FileType.Unknown)
                {
                    stringBuilder.AppendFormat("Type: {0}\n", this.fileType);
                }

                if (!string.IsNullOrEmpty(this.fileName))
                {
                    stringBuilder.AppendFormat("File: {0}\n", GetFileNameSafe(this.fileName));
                    stringBuilder.AppendFormat("Path: {0}\n", this.fileName);
                }
                else if (!string.IsNullOrEmpty(this.filePath))
                {
                    stringBuilder.AppendFormat("Path: {0}\n", this.filePath);
                }

                if (null != this.version)
                {
                    stringBuilder.AppendFormat("Telerik Reporting Version: {0}\n", this.version);
                }

                // Project items also report their target framework, or "(not detected)" when it is
                // null.
                if (this is IProject)
                {
                    string targetFramework = (this as IProject).TargetFrameworkVersion == null ? 
                        "(not detected)" : 
                        ".NET Framework " + (this as IProject).TargetFrameworkVersion.ToString();
                    stringBuilder.AppendFormat("Target framework: {0}\n", targetFramework);
                }

                if (!string.IsNullOrEmpty(this.error))
                {
                    stringBuilder.AppendFormat("Error: {0}\n", this.error);
                }

                if (!string.IsNullOrEmpty(this.warning))
                {
                    stringBuilder.AppendFormat("Warning: {0}\n", this.warning);
                }

                return stringBuilder.ToString().Trim();
            }
        }

        public Version Version
        {
            get { return this.version; }
            protected set { this.version = value; }
        }

        public string Warning
        {
            get { return this.warning; }
            protected set { this.warning = value; }
        }

        public string Error
        {
            get { return this.error; }
            protected set { this.error = value; }
        }

        public bool Selected
        {
            get { return this.selected; }
            set { this.selected = value; }
        }

        public bool IsForBackup
        {
            get { return this.isForBackup; }
            protected set { this.isForBackup = value; }
        }

        public bool IsForRestore
        {
            get { return this.isForRestore; }
            protected set { this.isForRestore = value; }
        }

        public bool IsForAnalyze
        {
            get { return this.isForAnalyze; }
            protected set { this.isForAnalyze = value; }
        }

        /// <summary>
        /// The first read runs Analyze, caches its result and clears isForAnalyze, so later reads
        /// reuse the cached value and a direct Analyze call then returns true without work. If
        /// cancellation is pending on that first read, the cached result is false.
        /// </summary>
        public bool IsForUpgrade
        {
            get
            {
                if (this.isForAnalyze)
                {
                    this.isForUpgrade = Analyze();
                    this.isForAnalyze = false;
                }

                return this.isForUpgrade;
            }
            protected set { this.isForUpgrade = value; }
        }

        protected UpgradeContext Context
        {
            get { return this.context; }
        }

        protected ProductListEx Products
        {
            get { return this.context.Products; }
        }

        /// <summary>
        /// False when no worker service is registered, so without that service the actions are
        /// never cancelled.
        /// </summary>
        protected bool CancellationPending
        {
            get
            {
                IWorkerService workerService = (IWorkerService)this.context.GetService(typeof(IWorkerService));
                return (workerService != null && workerService.CancellationPending);
            }
        }

        #endregion

        /// <summary>
        /// New items are selected and due for analysis only. Backup and restore stay off until a
        /// subclass turns them on, and IsForUpgrade stays false until analysis runs.
        /// </summary>
        protected UpgradeItem(UpgradeContext context)
        {
            this.context = context;
            
            this.selected = true;
            this.isForBackup = false;
            this.isForRestore = false;
            this.isForAnalyze = true;
            this.isForUpgrade = false;
        }

        /// <summary>
        /// An item for the first file of a project item, under the project item's name.
        /// </summary>
        protected UpgradeItem(UpgradeContext context, FileType fileType, IEnvDTEProjectItem projectItem)
            : this(context)
        {
            this.fileType = fileType;
            // Requires the project item to have at least one file.
            this.fileName = projectItem.Files[0];
            this.itemName = projectItem.Name;
        }

        protected Mapping GetMapping()
        {
            if (null == this.version)
            {
                return null;
            }

            string fromVer = this.version.ToString();
            
            if (null == this.context.Version)
            {
                return null;
            }

            string toVer = this.context.Version.ToString();
            
            return this.Products.GetUpgradeMapping(fromVer, toVer);
        }

        /// <summary>
        /// Returns true after a successful backup and also when there is nothing to do, meaning the
        /// item is not marked or no backup service exists. It returns false only on cancellation or
        /// an exception, whose message goes to Error.
        /// </summary>
        public virtual bool Backup()
        {
            if (CancellationPending)
            {
                return false;
            }

            // Clearing first means Error and Warning always describe the latest action on this
            // item.
            this.error = string.Empty;
            this.warning = string.Empty;
            if (!this.isForBackup)
            {
                return true;
            }

            IBackupService backupService = (IBackupService)this.context.GetService(typeof(IBackupService));
            if (backupService == null)
            {
                return true;
            }

            try
            {
                ShowProgress(ActionType.Backup);

                BackupInternal();

                LogAction(ActionType.Backup);

                return true;
            }
            catch (Exception ex)
            {
                this.error = ex.Message;

                LogError(ActionType.Backup, ex);

                return false;
            }
        }

        /// <summary>
        /// Same flow as Backup, gated by IsForRestore and running RestoreInternal.
        /// </summary>
        public virtual bool Restore()
        {
            if (CancellationPending)
            {
                return false;
            }

            this.error = string.Empty;
            this.warning = string.Empty;
            if (!this.isForRestore)
            {
                return true;
            }

            IBackupService backupService = (IBackupService)this.context.GetService(typeof(IBackupService));
            if (backupService == null)
            {
                return true;
            }

            try
            {
                ShowProgress(ActionType.Restore);

                RestoreInternal();

                LogAction(ActionType.Restore);

                return true;
            }
            catch (Exception ex)
            {
                this.error = ex.Message;

                LogError(ActionType.Restore, ex);

                return false;
            }
        }

        /// <summary>
        /// Not virtual, so subclasses change behaviour through AnalyzeInternal. Its result is what
        /// IsForUpgrade caches. Calling it directly does not clear isForAnalyze, so the first read
        /// of IsForUpgrade still analyzes again.
        /// </summary>
        public bool Analyze()
        {
            if (CancellationPending)
            {
                return false;
            }

            this.error = string.Empty;
            this.warning = string.Empty;
            if (!this.isForAnalyze)
            {
                return true;
            }

            try
            {
                ShowProgress(ActionType.Analyze);

                // Runs before the hook so that a read-only warning is already set when LogAction
                // picks the event type.
                ValidatePrerequisites();

                bool analyzed = AnalyzeInternal();

                // LogAction reports Error if the hook set one, otherwise Warning if the read-only
                // check set one, otherwise Success.
                LogAction(ActionType.Analyze);

                return analyzed;
            }
            catch (Exception ex)
            {
                this.error = ex.Message;

                LogError(ActionType.Analyze, ex);

                return false;
            }
        }

        public virtual bool Upgrade()
        {
            if (CancellationPending)
            {
                return false;
            }

            this.error = string.Empty;
            this.warning = string.Empty;
            // Reading IsForUpgrade here may trigger analysis, which clears Error and Warning
            // again. Items that analyze as not upgradable return true without change.
            if (!this.IsForUpgrade)
            {
                return true;
            }

            try
            {
                ShowProgress(ActionType.Upgrade);

                UpgradeInternal();

                LogAction(ActionType.Upgrade);

                return true;
            }
            catch (Exception ex)
            {
                // Unlike the other actions, Error keeps the full exception text, including its
                // stack trace, instead of just the message.
                this.error = ex.ToString();

                LogError(ActionType.Upgrade, ex);

                return false;
            }
        }

        /// <summary>
        /// Falls back to the whole path if Path.GetFileName throws, so building Description does
        /// not fail on a malformed path.
        /// </summary>
        private static string GetFileNameSafe(string filePath)
        {
            try
            {
                return Path.GetFileName(filePath);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());

                return filePath;
            }
        }

        private void ShowProgress(ActionType actionType)
        {
            IProgressService progressService = (IProgressService)this.context.GetService(typeof(IProgressService));
            if (progressService != null)
            {
                string message;
                switch (actionType)
                {
                    case ActionType.Backup:
                        // Backup progress shows FilePath directly, which is null for items that
                        // only set FileName.
                        message = "Copying: " + this.FilePath;
                        break;
                    case ActionType.Restore:
                        message = "Restoring: " + this.FullName;
                        break;
                    case ActionType.Analyze:
                        message = "Analyzing: " + this.FullName;
                        break;
                    case ActionType.Upgrade:
                        message = "Upgrading: " + this.FullName;
                        break;
                    case ActionType.Unknown:
                    default:
                        message = "Processing: " + this.FullName;
                        break;
                }

                progressService.ShowProgress(message);
            }
        }

        private void LogAction(ActionType actionType)
        {
            ILoggerService loggerService = (ILoggerService)this.context.GetService(typeof(ILoggerService));
            if (loggerService != null)
            {
                // Error takes precedence over Warning, and with neither set the event is Success
                // with an empty description.
                EventType eventType = EventType.Success;
                string description = string.Empty;
                if (!string.IsNullOrEmpty(this.error))
                {
                    eventType = EventType.Error;
                    description = this.error;
                }
                else if (!string.IsNullOrEmpty(this.warning))
                {
                    eventType = EventType.Warning;
                    description = this.warning;
                }

                loggerService.LogEvent(actionType, eventType, this.itemName, this.FullName, description);
            }
        }

        /// <summary>
        /// Logs the full exception text but leaves Error alone; the calling action sets it.
        /// </summary>
        private void LogError(ActionType actionType, Exception exception)
        {
            ILoggerService loggerService = (ILoggerService)this.context.GetService(typeof(ILoggerService));
            if (loggerService != null)
            {
                string errorMessage = exception.ToString();
                loggerService.LogEvent(actionType, EventType.Error, this.itemName, this.FullName, errorMessage);
            }
        }

        /// <summary>
        /// A read-only file only produces a warning, and analysis still continues.
        /// </summary>
        private void ValidatePrerequisites()
        {
            if (IsReadOnly())
            {
                string warningMessage = "The file is read-only: '{0}'!";
                this.warning = string.Format(warningMessage, this.fileName);
            }
        }

        /// <summary>
        /// Content and unknown items are never treated as read-only. Otherwise a file that is
        /// read-only on disk counts as read-only when no DTE or source control object is available.
        /// With source control present, a file that is under source control and not checked out
        /// returns false.
        /// </summary>
        private bool IsReadOnly()
        {
            if (this.fileType == Engine.FileType.Unknown
                || this.fileType == Engine.FileType.Content)
            {
                return false;
            }

            // Checks fileName, not FilePath, so items that only set FilePath never count as
            // read-only.
            if (!File.Exists(this.fileName))
            {
                return false;
            }

            FileInfo fileInfo = new FileInfo(this.fileName);
            if (!fileInfo.IsReadOnly)
            {
                return false;
            }

            DTE dte = (DTE)this.context.GetService(typeof(DTE));
            if (dte == null)
            {
                return true;
            }

            SourceControl sourceControl = dte.SourceControl;
            if (sourceControl == null)
            {
                return true;
            }

            return !sourceControl.IsItemUnderSCC(this.fileName)
                || sourceControl.IsItemCheckedOut(this.fileName);
        }

        protected virtual void BackupInternal()
        {
        }

        protected virtual void RestoreInternal()
        {
        }

        /// <summary>
        /// Default result is false, so an item that does not override this hook is never upgraded.
        /// </summary>
        protected virtual bool AnalyzeInternal()
        {
            return false;
        }

        protected virtual void UpgradeInternal()
        {
        }

        public override string ToString()
        {
            return this.Description;
        }

        /// <summary>
        /// The name when it is a versioned assembly name of a product; otherwise null.
        /// </summary>
        protected AssemblyName GetProductAssembly(string assemblyName)
        {
            // The AssemblyName constructor throws on malformed display names, and any exception
            // here means "not a product assembly".
            try
            {
                var name = new AssemblyName(assemblyName);
                return name.Version != null && this.Products.ContainsAssembly(name) ? name : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Takes the version of the first name that is a product assembly; false when none is.
        /// </summary>
        protected bool TakeProductVersion(IEnumerable<string> assemblyNames)
        {
            // Select is lazy, so names after the first match are not parsed. Version is reset to
            // null when nothing matches.
            var productAssembly = assemblyNames.Select(this.GetProductAssembly).FirstOrDefault(name => name != null);
            this.version = productAssembly == null ? null : productAssembly.Version;
            return productAssembly != null;
        }

        /// <summary>
        /// Replaces each entry that names a product assembly by one entry for each assembly that
        /// the mapping gives for it; an entry already there is not added twice.
        /// </summary>
        protected void ReplaceProductAssemblies<T>(ICollection<T> entries, Func<T, string> assemblyName, Func<T, AssemblyName, T> replace, Mapping mapping)
        {
            // ToList takes a snapshot so removals and additions do not disturb the enumeration,
            // and entries added here are not visited again.
            foreach (T entry in entries.ToList())
            {
                var productAssembly = this.GetProductAssembly(assemblyName(entry));
                if (productAssembly == null)
                {
                    continue;
                }
                // Removed before resolving, so a product assembly with no mapping simply
                // disappears from the collection.
                entries.Remove(entry);
                // A null result from the mapping is treated as an empty list.
                foreach (AssemblyName newName in mapping.ResolveAssembly(productAssembly) ?? new Assemblies())
                {
                    T newEntry = replace(entry, newName);
                    // Duplicates are judged by the collection's Contains, which uses the equality
                    // of T.
                    if (!entries.Contains(newEntry))
                    {
                        entries.Add(newEntry);
                    }
                }
            }
        }

        /// <summary>
        /// The assembly-qualified type name with its product assembly replaced by the first one it
        /// maps to; any other name is returned unchanged.
        /// </summary>
        protected string UpgradeTypeName(string typeName, Mapping mapping)
        {
            string shortName, assemblyName;
            Utilities.TypeNamesHelper.GetShortAndQualifiedName(typeName ?? string.Empty, out shortName, out assemblyName);
            // The input is returned unchanged, null included, when there is no assembly part, the
            // assembly is not a versioned product assembly, or the mapping resolves nothing.
            // Otherwise only the first resolved assembly is used.
            var productAssembly = string.IsNullOrEmpty(assemblyName) ? null : this.GetProductAssembly(assemblyName);
            Assemblies resolved = productAssembly == null ? null : mapping.ResolveAssembly(productAssembly);
            return resolved == null || resolved.Count == 0 ? typeName : shortName + ", " + resolved[0].FullName;
        }

        /// <summary>
        /// Version's == compares values, and the result is false when either side is null.
        /// </summary>
        public bool HaveSameBuildVersions(Version productVersion)
        {
            return productVersion != null && this.Version == productVersion;
        }
    }
}
