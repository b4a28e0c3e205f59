/*
 * Merges embedded resource content into files on disk. WriteServer copies each server entry from
 * the McpServer.json resource into the "servers" object of a .mcp.json file, either in the
 * solution's folder or in the user profile. UpdateCopilotInstructions puts the
 * CopilotInstructions.md resource between two marker comments in .github/copilot-instructions.md.
 * Both methods read the existing file when there is one, change only their own part, write the
 * whole file back, and then report the path through the IUIService when one is available.
 */
namespace Telerik.Reporting.Vs.Common.CodingAssistants
{
    using System;
    using System.IO;
    using System.Windows.Forms.Design;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Writes the package's MCP server entry into the MCP configuration (.mcp.json) of the open
    /// solution or of the user, and the package's section into the solution's Copilot
    /// instructions. Other servers and other text stay, and running a command again gives the
    /// same file.
    /// </summary>
    internal class ReportingMCPServerConfigurationManager
    {
        /// <summary>
        /// Resource names are this prefix plus the file name, for example the prefix followed by
        /// "McpServer.json".
        /// </summary>
        private const string ResourcePrefix = "Telerik.Reporting.Vs.Common.CodingAssistants.";
        /// <summary>
        /// These markers delimit the package's own section, which lets a later run find and replace
        /// it.
        /// </summary>
        private const string SectionStart = "<!-- reporting instructions: start -->";
        private const string SectionEnd = "<!-- reporting instructions: end -->";

        private readonly EnvDTE.Solution solution;
        private readonly IServiceProvider serviceProvider;

        public ReportingMCPServerConfigurationManager(EnvDTE.Solution solution, IServiceProvider serviceProvider)
        {
            this.solution = solution;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The folder of the solution file; the solution-level files go in it or below it.
        /// </summary>
        private string SolutionFolder
        {
            get { return Path.GetDirectoryName(this.solution.FullName); }
        }

        public void ConfigureMCPServerForSolution()
        {
            this.WriteServer(Path.Combine(this.SolutionFolder, ".mcp.json"));
        }

        public void ConfigureMCPServerGlobally()
        {
            this.WriteServer(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mcp.json"));
        }

        public void UpdateCopilotInstructions()
        {
            string path = Path.Combine(this.SolutionFolder, ".github", "copilot-instructions.md");
            string text = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
            // The resource text is trimmed and wrapped in the markers with "\n" line breaks, so
            // every run produces the same block.
            string section = SectionStart + "\n" + ReadResource("CopilotInstructions.md").Trim() + "\n" + SectionEnd;
            int start = text.IndexOf(SectionStart, StringComparison.Ordinal);
            // The end marker is searched only from the start marker on, so an end marker that
            // comes before it does not count.
            int end = start < 0 ? -1 : text.IndexOf(SectionEnd, start, StringComparison.Ordinal);
            if (end >= 0)
            {
                // Everything from the start marker through the end of the end marker is replaced,
                // and the text before and after is kept.
                text = text.Substring(0, start) + section + text.Substring(end + SectionEnd.Length);
            }
            else
            {
                // With no complete section present, the block is appended: an empty file gets just
                // the block and a newline, and otherwise trailing whitespace is trimmed and a
                // blank line is added, so "Notes\n\n\n" becomes "Notes\n\n" followed by the block.
                text = text.Length == 0 ? section + "\n" : text.TrimEnd() + "\n\n" + section + "\n";
            }
            // Creates the .github folder if it is missing; this does nothing when the folder
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            this.ShowMessage("The Copilot instructions were updated in " + path + ".");
        }

        private void WriteServer(string path)
        {
            // An existing file has to hold a JSON object, or parsing throws and nothing is
            // written.
            JObject configuration = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            // A missing "servers" value, or one that is not an object, is replaced by a new empty
            // object.
            var servers = configuration["servers"] as JObject;
            if (servers == null)
            {
                servers = new JObject();
                configuration["servers"] = servers;
            }
            foreach (JProperty server in JObject.Parse(ReadResource("McpServer.json")).Properties())
            {
                // A server with the same name is overwritten, and servers with other names are
                // kept.
                servers[server.Name] = server.Value;
            }
            // The whole configuration is written indented, with a trailing newline.
            File.WriteAllText(path, configuration.ToString(Formatting.Indented) + Environment.NewLine);
            this.ShowMessage("The MCP server was configured in " + path + ".");
        }

        private void ShowMessage(string message)
        {
            // Without an IUIService, the message is skipped, but the file has already been
            // written.
            var uiService = this.serviceProvider.GetService(typeof(IUIService)) as IUIService;
            if (uiService != null)
            {
                uiService.ShowMessage(message);
            }
        }

        private static string ReadResource(string name)
        {
            // GetManifestResourceStream returns null for an unknown name, and the StreamReader
            // constructor then throws.
            using (var reader = new StreamReader(typeof(ReportingMCPServerConfigurationManager).Assembly.GetManifestResourceStream(ResourcePrefix + name)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
