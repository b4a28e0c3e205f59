/*
 * Wraps an EnvDTE.Project and implements the Project interface by forwarding its members to the
 * wrapped object, with helpers added on top. Project classification comes from the Kind GUID in
 * GetProjectKind, and the web site, web app, C# and VB flags are all derived from it. Type
 * discovery runs a CodeTypeVisitor over this wrapper. It resolves the names it finds through an
 * ITypeResolutionService fetched lazily from the service provider, and falls back to Type.GetType
 * when that service is absent. References and the type service are created on first use and cached
 * in fields; for web sites, new code goes into an App_Code folder that is created on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using VsWebSite;
using EnvDTE80;
using System.Globalization;

namespace Telerik.Reporting.Vs.Common
{
    internal class DTEProject : Project
    {
        #region Public Types

        /// <summary>
        /// Result of GetProjectKind; Unknown (0) covers every Kind GUID not listed there.
        /// </summary>
        public enum ProjectKind
        {
            Unknown = 0,
            VB,
            CSharp,
            Cpp,
            WebSite
        }
        #endregion

        #region Fields

        /// <summary>
        /// Folder name that EnsureCodeFolder looks up case-insensitively and adds when it is
        /// absent.
        /// </summary>
        private const string CodeFolderName = "App_Code";
        private readonly IServiceProvider serviceProvider;
        private readonly EnvDTE.Project project;
        private DTEReferences references;
        #endregion

        #region Public Properties

        public DTEReferences References
        {
            get
            {
                // DTEReferences.Create returns null for projects that are neither a VSProject nor
                // a VSWebSite. For those projects the factory runs again on every access and the
                // property returns null.
                if (references == null)
                {
                    references = DTEReferences.Create(project);
                }
                return references;
            }
        }
        #endregion

        #region Properties

        private ITypeResolutionService TypeResolutionService
        {
            get
            {
                // A null result is not cached, so the service lookup repeats on later accesses
                // until one succeeds.
                if (typeService == null)
                {
                    typeService = this.GetService<ITypeResolutionService>();
                }
                return this.typeService;
            }
        }

        public string BasePath
        {
            get
            {
                try
                {
                    string path = this.Properties.Item("FullPath").Value as string;

                    // For a web site the FullPath value is returned as is; otherwise its directory
                    // part is taken, so "C:\App\App.csproj" gives "C:\App". Any exception yields
                    // an empty string.
                    return this.IsWebSiteProject ? path : Path.GetDirectoryName(path);
                }
                catch (Exception)
                {
                    return String.Empty;
                }
            }
        }
        #endregion

        #region Constructors

        public DTEProject(IServiceProvider serviceProvider, EnvDTE.Project project)
        {
            this.project = project;
            this.serviceProvider = serviceProvider;
        }
        #endregion

        #region Public Methods

        public string GetFrameworkVersion()
        {
            TargetFrameworkMoniker moniker = GetFrameworkMoniker();

            if(null != moniker)
                return moniker.Version;

            return String.Empty;
        }

        public TargetFrameworkMoniker GetFrameworkMoniker()
        {
            Property prop = project.Properties.Item("TargetFrameworkMoniker");

            TargetFrameworkMoniker frameworkMoniker = null;
            // The Boolean result is ignored. The method returns whatever TryParse left in the out
            // value, and GetFrameworkVersion maps a null moniker to an empty string.
            TargetFrameworkMoniker.TryParse(prop.Value.ToString(), out frameworkMoniker);

            return frameworkMoniker;
        }

        public static DTEProject Current(IServiceProvider serviceProvider)
        {
            // When GetCurrentProject finds nothing, the caller gets a wrapper around a null
            // project.
            return new DTEProject(serviceProvider, GetCurrentProject(serviceProvider));
        }
        #endregion

        #region Private Methods

        private static EnvDTE.Project GetCurrentProject(IServiceProvider serviceProvider)
        {
            // The first choice is the project containing the item offered by the service provider.
            // Otherwise the first of the solution's active projects is used, and otherwise null.
            EnvDTE.ProjectItem item = serviceProvider.GetService(typeof(ProjectItem)) as ProjectItem;
            if (item != null)
            {
                return item.ContainingProject;
            }

            DTE2 dte2 = serviceProvider.GetService(typeof(SDTE)) as DTE2;
            if (dte2 != null)
            {
                Array activeProjects = (Array)dte2.ActiveSolutionProjects;
                if (activeProjects.Length > 0)
                {
                    return (EnvDTE.Project)activeProjects.GetValue(0);
                }
            }
            return null;
        }

        private T GetService<T>()
        {
            return (T)serviceProvider.GetService(typeof(T));
        }

        private T GetProperty<T>(string propertyName)
        {
            Property property = this.Properties.Item(propertyName);
            if (property == null)
            {
                // OutputFileName and RootNamespace catch this exception, and any cast failure, and
                // return an empty string instead.
                throw new ArgumentException("No such property: " + propertyName);
            }
            return (T)property.Value;
        }

        public string OutputFileName
        {
			get
			{
				try
				{
                    return this.GetProperty<String>("OutputFileName");
				}
				catch (Exception)
				{
					return "";
				}
			}
        }

        public string RootNamespace
        {
			get
			{
				try
				{
                    return this.GetProperty<String>("RootNamespace");
				}
				catch (Exception)
				{
					return "";
				}
			}
        }

        public bool IsWebProject
        {
            get
            {
                return IsWebAppProject || IsWebSiteProject;
            }
        }

        private ITypeResolutionService typeService;

        public EnvDTE.ProjectItems GetDefaultProjectItemCollection()
        {
            // Web sites keep new code in App_Code, so their default collection is that folder's
            // items, with the folder created when missing. Other projects use the root item
            // collection.
            if (IsWebSiteProject)
            {
                ProjectItem codeFolderProjectItem = this.GetCodeFolderProjectItem();
                if (codeFolderProjectItem == null)
                {
                    throw new InvalidOperationException("Could not get code folder.");
                }
                return codeFolderProjectItem.ProjectItems;
            }

            if (null != this.ProjectItems)
            {
                return this.ProjectItems;
            }
            throw new InvalidOperationException("Could not retrieve default project item collection for new project item.");
        }

        internal ProjectItem GetCodeFolderProjectItem()
        {
            ProjectItem codeFolderProjectItem = this.EnsureCodeFolder();
            if (codeFolderProjectItem == null)
            {
                throw new InvalidOperationException("Could not get code folder.");
            }
            return codeFolderProjectItem;
        }

        public string GetOutputFileName(Configuration config)
        {
            string folderPath = config.Properties.Item("OutputPath").Value.ToString();
            string outputFileName = this.Properties.Item("OutputFileName").Value.ToString();
            string fullPath = this.Properties.Item("FullPath").Value.ToString();

            // Path.Combine joins FullPath, the configuration's OutputPath and OutputFileName. For
            // example, "C:\App\", "bin\Debug\" and "App.dll" give "C:\App\bin\Debug\App.dll". A
            // rooted OutputPath replaces FullPath.
            folderPath = Path.Combine(fullPath, folderPath);

            return Path.Combine(folderPath, outputFileName);
        }

        public bool IsUpToDate()
        {
            // checkTime stays MinValue when the output file does not exist. Any existing item file
            // then counts as newer, and the project is reported out of date.
            DateTime checkTime = DateTime.MinValue;
            try
            {
                string outputFileName = this.GetOutputFileName(this.ConfigurationManager.ActiveConfiguration);
                FileInfo outputFile = new FileInfo(outputFileName);
                if (outputFile.Exists)
                {
                    checkTime = outputFile.LastWriteTime;
                }
                // Walks every item in the tree, parents before children. The first file whose
                // write time is later than the output's ends the check with false.
                foreach (ProjectItem item in this.EnumItems(this.ProjectItems))
                {
                    Properties properties = item.Properties;
                    if (properties != null)
                    {
                        Property fullPathProp = properties.Item("FullPath");
                        if (fullPathProp != null)
                        {
                            FileInfo fileInfo = new FileInfo(fullPathProp.Value + String.Empty);
                            if (fileInfo.Exists && fileInfo.LastWriteTime > checkTime)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any failure during the check is treated as out of date.
                return false;
            }

            return true;
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        private IEnumerable<ProjectItem> EnumItems(EnvDTE.ProjectItems items)
		{
			// Pre-order traversal: each item is yielded before the items nested under it,
			// recursively.
			foreach (ProjectItem item in items)
			{
				yield return item;

				foreach (ProjectItem subItem in EnumItems(item.ProjectItems))
				{
					yield return subItem;
				}
			}
		}

        private ProjectItem EnsureCodeFolder()
        {
            VSWebSite webSite = Object as VSWebSite;
            // Only VSWebSite projects have code folders; any other project throws before the
            // search starts.
            if (webSite == null)
            {
                throw new InvalidOperationException("Expected project to be a VsWebSite.");
            }
            // The loop runs from 1 to Count inclusive, matching the indexing of the CodeFolders
            // collection.
            for (int i = 1; i <= webSite.CodeFolders.Count; i++)
            {
                CodeFolder current = webSite.CodeFolders.Item(i);
                // The name match ignores case, so a folder named "app_code" also counts as the
                // code folder.
                if (string.Compare(current.ProjectItem.Name, CodeFolderName, true) == 0)
                {
                    return current.ProjectItem;
                }
            }
            return webSite.CodeFolders.Add(CodeFolderName).ProjectItem;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// A VSWebSite object is a web site, not a web app; IsWebProject covers both kinds.
        /// </summary>
        public bool IsWebAppProject
        {
            get
            {
                // Detect Web App
                if (this.project.Object is VSWebSite)
                    return false;

                if (IsWebSiteProject)
                {
                    return false;
                }

                object[] extenderNames = (object[])project.ExtenderNames;
                foreach (object extenderName in extenderNames)
                {
                    if (extenderName.ToString() == "WebApplication")
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsWebSiteProject
        {
            get
            {
                return (this.GetProjectKind() == ProjectKind.WebSite);
            }
        }

        public bool IsCSharpProject
        {
            get
            {
                return (this.GetProjectKind() == ProjectKind.CSharp);
            }
        }

        public bool IsVBProject
        {
            get
            {
                return (this.GetProjectKind() == ProjectKind.VB);
            }
        }

        public ProjectKind GetProjectKind()
        {
            // The Kind strings are compared exactly, so a GUID that differs only in letter case
            // falls through to Unknown.
            switch (this.project.Kind)
            {
                case "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}": return ProjectKind.VB;
                case "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}": return ProjectKind.CSharp;
                case "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}": return ProjectKind.Cpp;
                case "{E24C65DC-7377-472b-9ABA-BC803B73C61A}": return ProjectKind.WebSite;
            }
            return ProjectKind.Unknown;
        }

        public string GetUniqueTypeName(string name, int startSuffix)
        {
            // Only types directly in the root namespace are checked, so a clash with a type in
            // another namespace is not detected.
            ICollection<CodeType> types = this.GetTypesUnderRootNamespace();
            string typeName = name;
            // The bare name is checked first, then name plus startSuffix, startSuffix+1 and so on.
            // With name "Report", startSuffix 1 and existing types Report and Report1, the loop
            // checks Report, then Report1, and returns Report2.
            for (int i = startSuffix; i < int.MaxValue; i++)
            {
                if (!NameExist(types, typeName))
                {
                    return typeName;
                }
                typeName = name + i.ToString(CultureInfo.InvariantCulture);
            }
            throw new Exception("Cannot generate unique identifier for :" + name);
        }

        private bool NameExist(IEnumerable elements, string name)
        {
            foreach (CodeElement codeElement in elements)
            {
                // Ordinal, case-sensitive comparison, so "report" does not clash with "Report".
                if (String.CompareOrdinal(name, codeElement.Name) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get all types from this project under root namespace
        /// </summary>
        /// <returns></returns>
        private ICollection<CodeType> GetTypesUnderRootNamespace()
        {
            string rootNs = this.RootNamespace;
            List<CodeType> list = new List<CodeType>();
            CodeTypeVisitor visitor = new CodeTypeVisitor(element =>
                {
                    // Types with no namespace compare as an empty string. Types in nested
                    // namespaces do not equal the root namespace exactly and are skipped.
                    string namespaceName = string.Empty;
                    if (element.Namespace != null)
                    {
                        namespaceName = element.Namespace.FullName ?? "";
                    }
                    if (String.CompareOrdinal(rootNs, namespaceName) == 0)
                    {
                        list.Add(element);
                    }
                });
            visitor.Visit(this);
            return list;
        }

        public ICollection<Type> GetDataSourceTypes()
        {
            return this.GetTypes("System.Data.DataSet");
        }

        public ICollection<Type> GetTypes(string filterType)
        {
            var list = new List<Type>();

            var visitor = new CodeTypeVisitor(element =>
            {
                // Only classes deriving from filterType are kept, and names that do not resolve to
                // a Type are dropped.
                if (element.Kind == vsCMElement.vsCMElementClass &&
                        element.get_IsDerivedFrom(filterType))
                {
                    var typeName = GetCodeElementFullName((CodeElement)element);

                    Type type = GetType(typeName);

                    if(null != type)
                        list.Add(type);
                }
            });
            visitor.Visit(this);

            return list;
        }

        private string GetCodeElementFullName(EnvDTE.CodeElement codeElement)
        {
            string fullName = codeElement.FullName;
            string name = codeElement.Name;
            // Turns a bracketed last segment into plain dotted form: FullName "Ns.[Item]" with
            // Name "Item" becomes "Ns.Item". A match at position 0 is left unchanged.
            int pos = fullName.LastIndexOf(".[" + name + "]");
            if (pos > 0)
            {
                fullName = fullName.Remove(pos) + "." + name;
            }
            return fullName;
        }

        private Type GetType(string typeName)
        {
            CodeModel2 codeModel = project.CodeModel as CodeModel2;
            if (codeModel != null)
            {
                try
                {
                    // Converts a language-specific name to .NET form when the code model supports
                    // it; if the conversion fails, the name is kept unchanged.
                    typeName = codeModel.DotNetNameFromLanguageSpecific(typeName);
                }
                catch (System.Exception)
                {
                    // ignore
                    // it's a WAPan property and it's not implemented for it 
                }
            }
            if (TypeResolutionService == null)
            {
                // Without a type resolution service, the name goes to Type.GetType and no further
                // fallback is tried.
                return Type.GetType(typeName);
            }

            Type type = null;
            try
            {
                // throwOnError is true, so a failed lookup raises an exception; it is swallowed
                // here and leaves type null.
                type = TypeResolutionService.GetType(typeName, true);
            }
            catch
            {
                //Unable to load third party type
            }

            if (type == null)
            {
                // Retries with the part before the first comma, dropping any assembly
                // qualification, so "Ns.Report1, Reports" becomes "Ns.Report1". A name with no
                // comma, or one starting with a comma, gives null.
                int commaIndex = typeName.IndexOf(",");
                if (commaIndex <= 0)
                {
                    return null;
                }
                string shortTypeName = typeName.Substring(0, commaIndex);
                try
                {
                    type = TypeResolutionService.GetType(shortTypeName, true);
                }
                catch
                {
                    return null;
                }
            }

            return type;
        }

        #endregion

        #region Wrapper methods

        /// <summary>
        /// This member and those below forward straight to the wrapped project with no extra logic.
        /// </summary>
        public void SaveAs(string NewFileName)
        {
            project.SaveAs(NewFileName);
        }

        public void Save(string FileName)
        {
            project.Save(FileName);
        }

        public void Delete()
        {
            project.Delete();
        }

        public string Name
        {
            get
            {
                return project.Name;
            }
            set
            {
                project.Name = value;
            }
        }

        public string FileName
        {
            get
            {
                return project.FileName;
            }
        }

        public bool IsDirty
        {
            get
            {
                return project.IsDirty;
            }
            set
            {
                project.IsDirty = value;
            }
        }

        public Projects Collection
        {
            get
            {
                return project.Collection;
            }
        }

        public DTE DTE
        {
            get
            {
                return project.DTE;
            }
        }

        public string Kind
        {
            get
            {
                return project.Kind;
            }
        }

        public ProjectItems ProjectItems
        {
            get
            {
                return project.ProjectItems;
            }
        }

        public Properties Properties
        {
            get
            {
                return project.Properties;
            }
        }

        public string UniqueName
        {
            get
            {
                return project.UniqueName;
            }
        }

        public object Object
        {
            get
            {
                return project.Object;
            }
        }

        public object ExtenderNames
        {
            get
            {
                return project.ExtenderNames;
            }
        }

        public string ExtenderCATID
        {
            get
            {
                return project.ExtenderCATID;
            }
        }

        public string FullName
        {
            get
            {
                return project.FullName;
            }
        }

        public bool Saved
        {
            get
            {
                return project.Saved;
            }
            set
            {
                project.Saved = value;
            }
        }

        public ConfigurationManager ConfigurationManager
        {
            get
            {
                return project.ConfigurationManager;
            }
        }

        public Globals Globals
        {
            get
            {
                return project.Globals;
            }
        }

        public object get_Extender(string ExtenderName)
        {
            return project.get_Extender(ExtenderName);
        }

        public ProjectItem ParentProjectItem
        {
            get
            {
                return project.ParentProjectItem;
            }
        }

        public CodeModel CodeModel
        {
            get
            {
                return project.CodeModel;
            }
        }
        #endregion
    }
}
