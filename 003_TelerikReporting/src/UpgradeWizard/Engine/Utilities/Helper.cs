/*
 * Supports the upgrade wizard's log output. It copies the log's stylesheet, CSS and status images
 * from embedded resources into an "_UpgradeWizard_Files" folder, and it opens a log file for
 * viewing. ShowLog first asks the Visual Studio DTE service to navigate to the log. If that
 * throws, it launches Internet Explorer, and if that fails too, it opens the file with the shell's
 * default program. Failures while writing a resource or starting a viewer are swallowed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using EnvDTE;
using Process = System.Diagnostics.Process;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    internal class Helper
    {
        internal static void DeployLogResources(string baseFolder)
        {
            DeployResource("UpgradeWizardLog.xslt", baseFolder);
            DeployResource("UpgradeWizardLog.css", baseFolder);
            DeployResource("Success.png", baseFolder);
            DeployResource("Warning.png", baseFolder);
            DeployResource("Error.png", baseFolder);
        }

        public static void ShowLog(UpgradeContext context)
        {
            // With no context or no DTE service the method returns at once, and the fallback
            // launchers are not tried either.
            if (context == null)
                return;

            var dte = (DTE)context.GetService(typeof(DTE));
            if (dte == null)
                return;

            try
            {
                dte.ItemOperations.Navigate(context.LogFileName);
            }
            catch (System.Exception)
            {
                Helper.ShowLog(context.LogFileName);
            }
        }

        private static void DeployResource(string resourceName, string baseFolder)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // A name that is not embedded under this prefix gives a null stream and is skipped.
            // The work folder is still created in that case.
            var resourceStream = assembly.GetManifestResourceStream("Telerik.Reporting.UpgradeWizard.Resources." + resourceName);

            //create working folder if it doesn't exist
            var workFolder = Path.Combine(baseFolder, "_UpgradeWizard_Files");
            if (!Directory.Exists(workFolder))
            {
                Directory.CreateDirectory(workFolder);
            }

            if (resourceStream != null)
            {
                //read the resource stream
                var buffer = new byte[resourceStream.Length];
                resourceStream.Read(buffer, 0, buffer.Length);
                resourceStream.Dispose();

                //save it on the file system
                var fileName = Path.Combine(workFolder, resourceName);
                if (File.Exists(fileName))
                {
                    // Clearing the read-only flag lets FileMode.Create overwrite an existing copy
                    // that was marked read-only.
                    var attributes = File.GetAttributes(fileName);
                    //remove read-only attribute if it exists
                    File.SetAttributes(fileName, attributes & ~FileAttributes.ReadOnly);
                }

                try
                {
                    // FileMode.Create truncates an existing file, so each save replaces the
                    // deployed copies.
                    using (var stream = new FileStream(fileName, FileMode.Create))
                    {
                        //(re)write the file
                        stream.Write(buffer, 0, buffer.Length);
                    }
                }
                catch
                {

                }
            }
        }

        private static void ShowLog(string fileName)
        {
            try
            {
                Process.Start("iexplore.exe", fileName);
            }
            catch (System.Exception)
            {
                try
                {
                    // Starting the file itself with empty arguments hands it to the program
                    // associated with its extension.
                    Process.Start(fileName, string.Empty);
                }
                catch
                {
                }
            }
        }
    }
}
