/*
 * Runs the package's assistant commands by id on a freshly started shell with a solution copy
 * open. Each command must write its file only once: a second run leaves the file byte for byte the
 * same. Command 262 adds a server to the .mcp.json beside the solution, and 263 does the same in
 * the user profile's file; both keep existing entries. Command 264 writes an instructions section
 * under .github and keeps the text around it.
 */
namespace Tests.VsPackage
{
    using System;
    using System.IO;
    using System.ComponentModel.Design;
    using Microsoft.VisualStudio.Shell;
    using Newtonsoft.Json.Linq;
    using Tests.UpgradeWizard;
    using VisualStudioStandIn;
    using Xunit;

    /// <summary>The package's MCP server and Copilot instructions commands, as a user runs them.</summary>
    [Collection(TestProducts.Collection)]
    public class CodingAssistantsTests
    {
        readonly string folder;
        readonly OleMenuCommandService commands;

        public CodingAssistantsTests()
        {
            string solution = TestProducts.CopySampleSolution();
            this.folder = Path.GetDirectoryName(solution);
            // Start loads the package and opens the solution, and returns the command service that
            // Run looks commands up in.
            this.commands = PackageTests.Start(new Shell(), solution);
        }

        void Run(int command)
        {
            // Command applies the query-status rule first, then Invoke runs the handler as a menu
            // click would.
            PackageTests.Command(this.commands, command).Invoke();
        }

        [Fact]
        public void McpServerIsWrittenOnceKeepingOtherServersBesideTheSolutionAndInTheUsersProfile()
        {
            string path = Path.Combine(this.folder, ".mcp.json");
            // The existing file has another server and an inputs array, and both must survive the
            // write.
            File.WriteAllText(path, "{ \"inputs\": [], \"servers\": { \"other\": { \"type\": \"http\", \"url\": \"http://localhost:1/\" } } }");

            this.Run(262);
            string first = File.ReadAllText(path);
            this.Run(262);

            // The second run finds the server already there and leaves the file exactly as the
            // first run wrote it.
            Assert.Equal(first, File.ReadAllText(path));
            JObject configuration = JObject.Parse(first);
            Assert.NotNull(configuration["inputs"]);
            Assert.Equal("http://localhost:1/", (string)configuration["servers"]["other"]["url"]);
            Assert.Equal("reporting-mcp-server", (string)configuration["servers"]["reporting"]["command"]);

            // Command 263 writes to the real user profile, so the file as found is saved and put
            // back afterwards, or deleted if there was none.
            string global = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mcp.json");
            string saved = File.Exists(global) ? File.ReadAllText(global) : null;
            try
            {
                this.Run(263);
                Assert.Equal("stdio", (string)JObject.Parse(File.ReadAllText(global))["servers"]["reporting"]["type"]);
            }
            finally
            {
                if (saved == null)
                {
                    File.Delete(global);
                }
                else
                {
                    File.WriteAllText(global, saved);
                }
            }
        }

        [Fact]
        public void CopilotInstructionsSectionIsAddedOnceKeepingOtherText()
        {
            string path = Path.Combine(this.folder, ".github", "copilot-instructions.md");
            this.Run(264);
            string alone = File.ReadAllText(path);
            Assert.Contains("`reporting` MCP server", alone);

            // The generated section is placed between other text. Running twice then checks that
            // it is recognized in place and not appended again.
            File.WriteAllText(path, "# Team rules\n\nUse tabs.\n\n" + alone + "\nMore rules.\n");
            this.Run(264);
            string mixed = File.ReadAllText(path);
            this.Run(264);

            Assert.Equal(mixed, File.ReadAllText(path));
            Assert.Equal("# Team rules\n\nUse tabs.\n\n" + alone + "\nMore rules.\n", mixed);
        }
    }
}
