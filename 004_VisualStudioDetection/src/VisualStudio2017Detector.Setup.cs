namespace VisualStudioDetection {
    using Microsoft.VisualStudio.Setup.Configuration;

    public partial class VisualStudio2017Detector {
        /// <summary>
        /// Creates the setup configuration COM class; a host without COM hands in its own object
        /// by overriding this.
        /// </summary>
        protected virtual ISetupConfiguration InstantiateSetupConfiguration() {
            return new SetupConfiguration();
        }
    }
}
