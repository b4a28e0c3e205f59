// Part of the Visual Studio stand-in (Visual Studio itself can't run here): the automation model
// (EnvDTE) of a solution on disk. The solution is read from its .sln file, each project from its
// project file (the files it includes) and each web site from its folder. Only the members that
// the product's code calls answer; the others throw.
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using EnvDTE;

    public class DteStandIn
    {
        public const string PhysicalFileKind = "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}";
        public const string PhysicalFolderKind = "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}";
        public const string SolutionFolderKind = "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}";
        /// <summary>As Visual Studio spells it, with one lower-case letter.</summary>
        public const string WebSiteKind = "{E24C65DC-7377-472b-9ABA-BC803B73C61A}";
        private const string SlnSolutionFolderKind = "{2150E333-8FDC-42A3-9474-1A3956D46DE8}";

        private readonly List<_dispDocumentEvents_DocumentSavedEventHandler> documentSaved = new List<_dispDocumentEvents_DocumentSavedEventHandler>();

        /// <summary>Opens the solution file; null gives a DTE with no solution open.</summary>
        public DteStandIn(string solutionFile)
        {
            this.Projects = new List<Project>();
            if (solutionFile != null)
            {
                this.Open(solutionFile);
            }
            // The version and edition are fixed at 17.0 and Community, and ItemOperations.Navigate
            // only adds its URL to Navigated and opens nothing; Visual Studio reports its own
            // version and edition and opens the page.
            this.Dte = StandIn.Create<DTE>(new Members
            {
                ["get_Solution"] = a => this.Solution,
                ["get_Version"] = a => "17.0",
                ["get_Edition"] = a => "Community",
                ["get_Mode"] = a => vsIDEMode.vsIDEModeDesign,
                ["get_ItemOperations"] = a => StandIn.Create<ItemOperations>(new Members
                {
                    ["Navigate"] = n => { this.Navigated.Add((string)n[0]); return null; },
                }),
                ["get_Events"] = a => StandIn.Create<Events>(new Members
                {
                    ["get_DocumentEvents"] = e => StandIn.Create<DocumentEvents>(new Members
                    {
                        ["add_DocumentSaved"] = h => { this.documentSaved.Add((_dispDocumentEvents_DocumentSavedEventHandler)h[0]); return null; },
                    }),
                }),
            });
            this.Solution = StandIn.Create<Solution>(new Members
            {
                ["get_IsOpen"] = a => this.SolutionFile != null,
                ["get_FullName"] = a => this.SolutionFile ?? string.Empty,
                ["get_Projects"] = a => StandIn.Create<Projects>(Collection(this.Projects.Where(p => !this.nested.ContainsKey(p)).Cast<object>().ToList())),
            });
        }

        public DTE Dte { get; private set; }

        public Solution Solution { get; private set; }

        public string SolutionFile { get; private set; }

        /// <summary>Every project of the solution, those in solution folders too.</summary>
        public List<Project> Projects { get; private set; }

        /// <summary>What ItemOperations.Navigate was asked to open.</summary>
        public List<string> Navigated { get; } = new List<string>();

        private readonly Dictionary<Project, Project> nested = new Dictionary<Project, Project>();

        public void Open(string solutionFile)
        {
            this.SolutionFile = Path.GetFullPath(solutionFile);
            this.ReadSolution();
        }

        /// <summary>Raises DocumentEvents.DocumentSaved for a file of the solution.</summary>
        public void SaveDocument(string fileName)
        {
            string fullName = Path.GetFullPath(fileName);
            ProjectItem item = this.Projects.SelectMany(p => AllItems(p.ProjectItems))
                .First(i => i.Kind == PhysicalFileKind && string.Equals(i.get_FileNames(0), fullName, StringComparison.OrdinalIgnoreCase));
            var document = StandIn.Create<Document>(new Members { ["get_ProjectItem"] = a => item });
            foreach (var handler in this.documentSaved.ToList())
            {
                handler(document);
            }
        }

        private static IEnumerable<ProjectItem> AllItems(ProjectItems items)
        {
            return items == null ? Enumerable.Empty<ProjectItem>() : items.Cast<ProjectItem>().SelectMany(i => new[] { i }.Concat(AllItems(i.ProjectItems)));
        }

        private void ReadSolution()
        {
            string folder = Path.GetDirectoryName(this.SolutionFile);
            var byGuid = new Dictionary<string, Project>(StringComparer.OrdinalIgnoreCase);
            var children = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            string text = File.ReadAllText(this.SolutionFile);
            foreach (Match match in Regex.Matches(text, @"^Project\(""(?<kind>[^""]+)""\)\s*=\s*""(?<name>[^""]*)""\s*,\s*""(?<path>[^""]*)""\s*,\s*""(?<guid>[^""]+)""", RegexOptions.Multiline))
            {
                string kind = match.Groups["kind"].Value.ToUpperInvariant();
                kind = kind == WebSiteKind.ToUpperInvariant() ? WebSiteKind : kind;
                string name = match.Groups["name"].Value;
                string path = match.Groups["path"].Value;
                string guid = match.Groups["guid"].Value;
                Project project;
                if (kind == SlnSolutionFolderKind)
                {
                    children[guid] = new List<string>();
                    project = this.CreateSolutionFolder(name, children[guid], byGuid);
                }
                else
                {
                    project = this.CreateProject(kind, name, Path.Combine(folder, path.Replace('\\', Path.DirectorySeparatorChar)));
                }
                byGuid[guid] = project;
                this.Projects.Add(project);
            }
            foreach (Match match in Regex.Matches(text, @"^\s*(?<child>\{[^}]+\})\s*=\s*(?<parent>\{[^}]+\})\s*$", RegexOptions.Multiline))
            {
                List<string> list;
                if (children.TryGetValue(match.Groups["parent"].Value, out list) && byGuid.ContainsKey(match.Groups["child"].Value))
                {
                    list.Add(match.Groups["child"].Value);
                    this.nested[byGuid[match.Groups["child"].Value]] = byGuid[match.Groups["parent"].Value];
                }
            }
        }

        private Project CreateSolutionFolder(string name, List<string> children, Dictionary<string, Project> byGuid)
        {
            // Only the nested projects become items of a solution folder here. Files that the
            // folder lists in its SolutionItems section of the .sln are not read, though Visual
            // Studio shows them as items of the folder too.
            return StandIn.Create<Project>(new Members
            {
                ["get_Name"] = a => name,
                ["get_FullName"] = a => string.Empty,
                ["get_Kind"] = a => SolutionFolderKind,
                ["get_ProjectItems"] = a => StandIn.Create<ProjectItems>(Collection(children.Select(child => (object)StandIn.Create<ProjectItem>(new Members
                {
                    ["get_Name"] = b => byGuid[child].Name,
                    ["get_Kind"] = b => SolutionFolderKind,
                    ["get_SubProject"] = b => byGuid[child],
                    ["get_ProjectItems"] = b => null,
                })).ToList())),
            });
        }

        private Project CreateProject(string kind, string name, string path)
        {
            bool webSite = kind == WebSiteKind;
            string fullName = webSite ? Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar : Path.GetFullPath(path);
            string projectFolder = webSite ? fullName : Path.GetDirectoryName(fullName) + Path.DirectorySeparatorChar;
            Project project = null;
            ProjectItems items = null;
            var members = new Members
            {
                ["get_Name"] = a => name,
                ["get_FullName"] = a => fullName,
                ["get_Kind"] = a => kind,
                ["get_ProjectItems"] = a => items ?? (items = webSite ? this.ReadFolder(projectFolder, project) : this.ReadProjectFile(fullName, project)),
                ["get_Properties"] = a => CreateProperties(new Dictionary<string, object>
                {
                    ["FullPath"] = projectFolder,
                    ["TargetFrameworkMoniker"] = webSite ? WebSiteFramework(projectFolder) : ProjectFramework(fullName),
                }),
                ["get_Object"] = a => webSite ? (object)CreateWebSite(projectFolder) : CreateLanguageProject(fullName),
            };
            project = StandIn.Create<Project>(members);
            return project;
        }

        private static string ProjectFramework(string projectFile)
        {
            XElement root = XDocument.Load(projectFile).Root;
            Func<string, string> value = name => root.Descendants().Where(e => e.Name.LocalName == name).Select(e => e.Value.Trim()).FirstOrDefault();
            string version = value("TargetFrameworkVersion");
            string sdkFramework = value("TargetFramework");
            // Only SDK names without a dot are mapped, one digit to each version part: net472
            // gives v4.7.2 and so ".NETFramework,Version=v4.7.2". Names with a dot, such as net6.0
            // or netstandard2.0, and TargetFrameworks lists give null here, where Visual Studio
            // reports a .NETCoreApp or .NETStandard moniker.
            if (version == null && sdkFramework != null && sdkFramework.StartsWith("net", StringComparison.Ordinal) && !sdkFramework.Contains("."))
            {
                version = "v" + string.Join(".", sdkFramework.Substring(3).ToCharArray());
            }
            if (version == null)
            {
                return null;
            }
            string profile = value("TargetFrameworkProfile");
            return ".NETFramework,Version=" + version + (string.IsNullOrEmpty(profile) ? string.Empty : ",Profile=" + profile);
        }

        private static string WebSiteFramework(string folder)
        {
            string config = Path.Combine(folder, "web.config");
            if (!File.Exists(config))
            {
                return null;
            }
            string version = XDocument.Load(config).Descendants("compilation").Select(e => (string)e.Attribute("targetFramework")).FirstOrDefault(v => v != null);
            return version == null ? null : ".NETFramework,Version=v" + version;
        }

        /// <summary>The items that the project file includes, in folders as their paths give.</summary>
        private ProjectItems ReadProjectFile(string projectFile, Project project)
        {
            string folder = Path.GetDirectoryName(projectFile);
            var root = new List<object>();
            var folders = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase) { [string.Empty] = root };
            string[] kinds = { "Compile", "Content", "None", "EmbeddedResource", "Page", "Resource" };
            // Only explicit Include attributes of these item kinds count. Wildcard includes are
            // not expanded, and Remove and Update are ignored. Files that an SDK-style project
            // takes in by its default globs are missing here, though Visual Studio lists them as
            // items.
            foreach (XElement element in XDocument.Load(projectFile).Descendants().Where(e => kinds.Contains(e.Name.LocalName) && e.Attribute("Include") != null))
            {
                string relative = ((string)element.Attribute("Include")).Replace('\\', '/');
                string parent = Path.GetDirectoryName(relative).Replace('\\', '/');
                this.EnsureFolder(parent, folder, project, folders).Add(this.CreateFileItem(Path.Combine(folder, relative), project));
            }
            return StandIn.Create<ProjectItems>(Collection(root));
        }

        private List<object> EnsureFolder(string relative, string projectFolder, Project project, Dictionary<string, List<object>> folders)
        {
            List<object> list;
            if (!folders.TryGetValue(relative, out list))
            {
                list = new List<object>();
                folders[relative] = list;
                string parent = Path.GetDirectoryName(relative).Replace('\\', '/');
                string path = Path.Combine(projectFolder, relative) + Path.DirectorySeparatorChar;
                this.EnsureFolder(parent, projectFolder, project, folders).Add(this.CreateItem(Path.GetFileName(relative), PhysicalFolderKind, path, project, StandIn.Create<ProjectItems>(Collection(list))));
            }
            return list;
        }

        /// <summary>A web site's items: every file and folder on disk.</summary>
        private ProjectItems ReadFolder(string folder, Project project)
        {
            var items = new List<object>();
            foreach (string directory in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal))
            {
                string path = directory + Path.DirectorySeparatorChar;
                items.Add(this.CreateItem(Path.GetFileName(directory), PhysicalFolderKind, path, project, this.ReadFolder(path, project)));
            }
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
            {
                items.Add(this.CreateFileItem(file, project));
            }
            return StandIn.Create<ProjectItems>(Collection(items));
        }

        private ProjectItem CreateFileItem(string path, Project project)
        {
            return this.CreateItem(Path.GetFileName(path), PhysicalFileKind, Path.GetFullPath(path), project, StandIn.Create<ProjectItems>(Collection(new List<object>())));
        }

        private ProjectItem CreateItem(string name, string kind, string path, Project project, ProjectItems children)
        {
            return StandIn.Create<ProjectItem>(new Members
            {
                ["get_Name"] = a => name,
                ["get_Kind"] = a => kind,
                ["get_FileCount"] = a => (short)1,
                ["get_FileNames"] = a => path,
                ["get_ProjectItems"] = a => children,
                ["get_SubProject"] = a => null,
                ["get_ContainingProject"] = a => project,
            });
        }

        /// <summary>The project's references, as its project file names them.</summary>
        private static VSLangProj.VSProject CreateLanguageProject(string projectFile)
        {
            return StandIn.Create<VSLangProj.VSProject>(new Members
            {
                ["get_References"] = a => StandIn.Create<VSLangProj.References>(Collection(XDocument.Load(projectFile).Descendants()
                    .Where(e => e.Name.LocalName == "Reference" && e.Attribute("Include") != null)
                    .Select(e => (object)StandIn.Create<VSLangProj.Reference>(new Members { ["get_Name"] = b => ((string)e.Attribute("Include")).Split(',')[0].Trim() }))
                    .ToList())),
            });
        }

        private static VsWebSite.VSWebSite CreateWebSite(string folder)
        {
            string bin = Path.Combine(folder, "bin");
            return StandIn.Create<VsWebSite.VSWebSite>(new Members
            {
                ["get_References"] = a => StandIn.Create<VsWebSite.AssemblyReferences>(Collection((Directory.Exists(bin) ? Directory.GetFiles(bin, "*.dll") : new string[0])
                    .Select(file => (object)StandIn.Create<VsWebSite.AssemblyReference>(new Members { ["get_Name"] = b => Path.GetFileNameWithoutExtension(file) }))
                    .ToList())),
            });
        }

        private static Properties CreateProperties(Dictionary<string, object> values)
        {
            return StandIn.Create<Properties>(new Members
            {
                ["Item"] = a =>
                {
                    string name = (string)a[0];
                    // Only FullPath and TargetFrameworkMoniker are known, so any other name
                    // throws, where a Visual Studio project answers many more properties.
                    if (!values.ContainsKey(name))
                    {
                        throw new ArgumentException("No property " + name);
                    }
                    return StandIn.Create<Property>(new Members { ["get_Value"] = b => values[name] });
                },
            });
        }

        /// <summary>A COM collection, enumerated.</summary>
        private static Members Collection(List<object> items)
        {
            return new Members { ["GetEnumerator"] = a => items.GetEnumerator() };
        }
    }
}
