/*
 * Reports the running Visual Studio's version, edition, debug mode, installed packages and service
 * pack. DTE values are cached after their first read. Those reads run on the main thread through
 * JoinableTaskFactory.Run, so the getters block their caller until the read completes. For version
 * 15.0 and later the service pack comes from the instance's installation name; earlier versions
 * read it from the current user's registry and parse it with the injected IVsServicePackParser.
 * The second constructor and the virtual registry methods let callers substitute the parser,
 * detector and registry access.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Shell;
using Telerik.Reporting.Vs.Common;
using Telerik.Reporting.VsX.VisualStudio;
using Microsoft.Win32;
using VisualStudioDetection;

namespace Telerik.Reporting.Vs.Common.VisualStudio
{
    internal class VisualStudioInfo : IVisualStudioInfo
    {
        public const string VisualStudio2015Version = "14.0";
        public const string VisualStudio2017Version = "15.0";

        private const string ServicePackValidVersionRegex = "^(?:(\\d+)\\.)?(?:(\\d+)\\.)?(\\*|\\d+)";

        private const string NoServicePack = "0";
        private readonly EnvDTE.DTE dte;
        private readonly IVsServicePackParser servicePackParser;
        private readonly IVisualStudio2017Detector visualStudioDetector;
        private string version;
        private string edition;
        private string servicePack;
        /// <summary>
        /// Null until IsInDebug first runs.
        /// </summary>
        private bool? isInDebug;

        public VisualStudioInfo(EnvDTE.DTE dte) : this(dte, new VsServicePackParser(), new VisualStudio2017Detector())
        {
        }

        public VisualStudioInfo(EnvDTE.DTE dte, IVsServicePackParser servicePackParser, IVisualStudio2017Detector visualStudioDetector)
        {
            this.dte = dte;
            this.servicePackParser = servicePackParser;
            this.visualStudioDetector = visualStudioDetector;
        }

        /// <summary>
        /// Cached on first read, so a later change between debug and design mode is not reflected.
        /// </summary>
        public bool IsInDebug
        {
            get
            {
                ThreadHelper.JoinableTaskFactory.Run(async () =>
                {
                    await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
                    if (!this.isInDebug.HasValue)
                    {
                        this.isInDebug = dte.Mode == EnvDTE.vsIDEMode.vsIDEModeDebug;
                    }
                });
                return (bool)isInDebug;
            }
        }

        public string Version
        {
            get
            {
                ThreadHelper.JoinableTaskFactory.Run(async () =>
                {
                    await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
                    if (this.version == null)
                    {
                        this.version = dte.Version;
                    }
                });
                return version;
            }
        }

        public string Edition
        {
            get
            {
                ThreadHelper.JoinableTaskFactory.Run(async () =>
                {
                    await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
                    if (this.edition == null)
                    {
                        this.edition = dte.Edition;
                    }
                });
                return edition;
            }
        }

        /// <summary>
        /// Not cached: each read queries the detector again. An empty list is returned when no
        /// instance matches the current process.
        /// </summary>
        public IEnumerable<string> InstalledPackages
        {
            get
            {
                VisualStudioDetection.VisualStudioInfo vsInfo = this.visualStudioDetector.GetVisualStudioInfoForCurrentProcess();
                if (vsInfo != null)
                {
                    return vsInfo.InstalledPackages;
                }

                return new List<string>();
            }
        }

        /// <summary>
        /// Computed once and then cached. The version test uses string CompareTo: "16.0" takes the
        /// installation-name path, while "14.0" builds the path
        /// SOFTWARE\Microsoft\VisualStudio\14.0_Config\SplashInfo and reads its EnvVersion value.
        /// </summary>
        public string GetServicePack()
        {
            if (this.servicePack == null)
            {
                ThreadHelper.JoinableTaskFactory.Run(async () =>
                {
                    await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
                    if (dte.Version.CompareTo(VisualStudio2017Version) >= 0)
                    {
                        this.servicePack = this.GetServicePackFromInstallationName();
                    }
                    else
                    {
                        string subKeyPath = string.Format("SOFTWARE\\Microsoft\\VisualStudio\\{0}_Config\\SplashInfo", this.Version);
                        string subKeyValueName = "EnvVersion";

                        var baseKey = this.CreateCurrentUserRegistryOperator();
                        var subKey = baseKey.OpenSubKey(subKeyPath);

                        this.servicePack = this.ExtractVisualStudioServicePack(subKey, subKeyValueName);
                        baseKey.Close();
                    }
                });
            }
            return this.servicePack;
        }

        /// <summary>
        /// Keeps only the leading match of ServicePackValidVersionRegex from the service pack
        /// string; for example, "3" stays "3".
        /// </summary>
        public string GetServicePackVersion()
        {
            return Regex.Match(GetServicePack(), ServicePackValidVersionRegex).Value;
        }

        /// <summary>
        /// Both registry operators open the 32-bit view of their hive.
        /// </summary>
        protected virtual IRegistryKey CreateLocalMachineRegistryOperator()
        {
            return new RegKey(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32));
        }

        protected virtual IRegistryKey CreateCurrentUserRegistryOperator()
        {
            return new RegKey(RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32));
        }

        private string GetServicePackFromInstallationName()
        {
            var vsInstance = this.visualStudioDetector.GetVisualStudioInfoForCurrentProcess();
            // Without an instance, or with the empty one for a process no instance holds, there is
            // no service pack.
            if (vsInstance == null || vsInstance.InstallationName == null)
            {
                return NoServicePack;
            }
            return this.ExtractVisualStudioServicePack(vsInstance.InstallationName);
        }

        private string ExtractVisualStudioServicePack(IRegistryKey subKey, string subKeyValueName)
        {
            // Without the key or value the result is "0"; an opened key is closed either way.
            if (subKey != null && subKey.GetValue(subKeyValueName) != null)
            {
                // The value is read again here after the null check, and the key is closed before
                // parsing.
                var subkeyValue = subKey.GetValue(subKeyValueName).ToString();
                subKey.Close();
                return servicePackParser.GetServicePack(subkeyValue);
            }

            if (subKey != null)
            {
                subKey.Close();
            }
            return NoServicePack;
        }

        /// <summary>
        /// Takes the text starting 4 characters after the first '/' and ending before the first
        /// '+'. For a name such as "VisualStudio/16.4.2+29613.14", the '/' is at index 12, so the
        /// text starts at index 16, the '+' is at index 19, and the result is "4.2". A name whose
        /// '+' falls before the start yields a negative length, and Substring then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string ExtractVisualStudioServicePack(string visualStudioFullInstallationName)
        {
            int servicePackBegin = visualStudioFullInstallationName.IndexOf('/') + 4;
            int servicePackLength = visualStudioFullInstallationName.IndexOf('+') - servicePackBegin;

            return visualStudioFullInstallationName.Substring(servicePackBegin, servicePackLength);
        }
    }
}
