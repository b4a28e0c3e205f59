namespace Tests.VsPackage
{
    using System;
    using System.IO;
    using Newtonsoft.Json.Linq;
    using Telerik.Reporting.Vs.Common.CodingAssistants;
    using VisualStudioStandIn;
    using Xunit;

    public class CodingAssistantsTests
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "assistants-" + Guid.NewGuid().ToString("N"));
        readonly ReportingMCPServerConfigurationManager manager;

        public CodingAssistantsTests()
        {
            Directory.CreateDirectory(this.folder);
            File.WriteAllText(Path.Combine(this.folder, "App.sln"), "Microsoft Visual Studio Solution File, Format Version 12.00\n");
            this.manager = new ReportingMCPServerConfigurationManager(new DteStandIn(Path.Combine(this.folder, "App.sln")).Solution, new Services());
        }

        static void AssertServerWrittenOnceKeepingOthers(string path, Action configure)
        {
            File.WriteAllText(path, "{ \"inputs\": [], \"servers\": { \"other\": { \"type\": \"http\", \"url\": \"http://localhost:1/\" } } }");

            configure();
            string first = File.ReadAllText(path);
            configure();

            Assert.Equal(first, File.ReadAllText(path));
            JObject configuration = JObject.Parse(first);
            Assert.NotNull(configuration["inputs"]);
            Assert.Equal("http://localhost:1/", (string)configuration["servers"]["other"]["url"]);
            Assert.Equal("stdio", (string)configuration["servers"]["reporting"]["type"]);
        }

        [Fact]
        public void SolutionServerIsWrittenBesideTheSolution()
        {
            string path = Path.Combine(this.folder, ".mcp.json");
            this.manager.ConfigureMCPServerForSolution();
            Assert.Equal("reporting-mcp-server", (string)JObject.Parse(File.ReadAllText(path))["servers"]["reporting"]["command"]);

            AssertServerWrittenOnceKeepingOthers(path, this.manager.ConfigureMCPServerForSolution);
        }

        [Fact]
        public void GlobalServerIsWrittenInTheUsersProfile()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mcp.json");
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                AssertServerWrittenOnceKeepingOthers(path, this.manager.ConfigureMCPServerGlobally);
            }
            finally
            {
                if (saved == null)
                {
                    File.Delete(path);
                }
                else
                {
                    File.WriteAllText(path, saved);
                }
            }
        }

        [Fact]
        public void CopilotInstructionsSectionIsAddedOnceKeepingOtherText()
        {
            string path = Path.Combine(this.folder, ".github", "copilot-instructions.md");
            this.manager.UpdateCopilotInstructions();
            string alone = File.ReadAllText(path);
            Assert.Contains("`reporting` MCP server", alone);

            File.WriteAllText(path, "# Team rules\n\nUse tabs.\n\n" + alone + "\nMore rules.\n");
            this.manager.UpdateCopilotInstructions();
            string mixed = File.ReadAllText(path);
            this.manager.UpdateCopilotInstructions();

            Assert.Equal(mixed, File.ReadAllText(path));
            Assert.Equal("# Team rules\n\nUse tabs.\n\n" + alone + "\nMore rules.\n", mixed);
        }
    }
}
