/*
 * Subclasses the detector so its setup configuration is read from a folder in which each instance
 * is a subfolder named by its id, holding a state.json. WriteInstance creates that layout, and the
 * overridden factory hands the folder to the configuration the detector queries.
 */
namespace Tests.VisualStudioDetection
{
    using System.IO;
    using global::VisualStudioDetection;
    using Microsoft.VisualStudio.Setup.Configuration;

    /// <summary>The detector with the setup configuration stand-in over a folder of instances.</summary>
    internal class StandInDetector : VisualStudio2017Detector
    {
        readonly string folder;

        public StandInDetector(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// Creates the id folder if it is missing and overwrites any earlier state.json.
        /// </summary>
        public static void WriteInstance(string folder, string id, string json)
        {
            Directory.CreateDirectory(Path.Combine(folder, id));
            File.WriteAllText(Path.Combine(folder, id, "state.json"), json);
        }

        protected override ISetupConfiguration InstantiateSetupConfiguration()
        {
            return new SetupConfigurationStandIn.SetupConfigurationStandIn(this.folder);
        }
    }
}
