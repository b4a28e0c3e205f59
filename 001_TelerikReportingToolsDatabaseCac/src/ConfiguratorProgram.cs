using System;
using System.Windows.Forms;

namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    /// <summary>Class for the executable containing configurator program.</summary>
    internal static class ConfiguratorProgram
    {
        /// <summary>The main entry point for the application.</summary>
        [STAThread]
        static void Main()
        {
            // Both calls must come before any window is created, because
            // SetCompatibleTextRenderingDefault throws otherwise.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ConfiguratorForm());
        }
    }
}
