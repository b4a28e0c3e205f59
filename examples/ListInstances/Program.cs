// Example start of the Visual Studio detection library: lists the instances described in a
// folder (one <id>/state.json each) and the instance of this process, with the setup
// configuration stand-in from stubs/ in the installer's place.
namespace ListInstances
{
    using System;
    using Microsoft.VisualStudio.Setup.Configuration;
    using VisualStudioDetection;

    class StandInDetector : VisualStudio2017Detector
    {
        readonly string instancesFolder;

        public StandInDetector(string instancesFolder)
        {
            this.instancesFolder = instancesFolder;
        }

        protected override ISetupConfiguration InstantiateSetupConfiguration()
        {
            return new SetupConfigurationStandIn.SetupConfigurationStandIn(this.instancesFolder);
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ListInstances.exe <instances folder>");
                return 2;
            }
            IVisualStudio2017Detector detector = new StandInDetector(args[0]);
            foreach (VisualStudioInfo info in detector.GetVisualStudioInfos())
            {
                Print(info);
            }
            Console.Write("current process: ");
            Print(detector.GetVisualStudioInfoForCurrentProcess());
            return 0;
        }

        static void Print(VisualStudioInfo info)
        {
            Console.WriteLine(info.InstanceId == null ? "none" : string.Format("{0} '{1}' sku={2} path={3} packages={4}",
                info.InstanceId, info.InstallationName, info.Sku, info.InstallationPath,
                info.InstalledPackages == null ? "(none)" : string.Join(",", info.InstalledPackages)));
        }
    }
}
