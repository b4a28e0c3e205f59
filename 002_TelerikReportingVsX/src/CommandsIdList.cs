/*
 * Integer command ids that Package pairs with the command-set GUID from Guids to build the
 * CommandIDs of the menu commands it registers.
 */
namespace Telerik.Reporting.VsX {
    internal class CommandsIdList {
        public const int CmdidMenu = 196661;
        public const int CmdidReportExplorer = 257;
        public const int CmdidDataExplorer = 258;
        public const int CmdidUpgradeWizard = 260;
        public const int CmdidGroupExplorer = 261;
        public const int ConfigureMCPServerForSolution = 262;
        public const int ConfigureMCPServerGlobally = 263;
        public const int AddUpdateCopilotInstructions = 264;
    }
}
