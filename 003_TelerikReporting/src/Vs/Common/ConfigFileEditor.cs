/*
 * Edits a project's Web.Config or App.Config as an XML document, adding connection strings,
 * binding redirects and Razor namespaces only when they are missing. Load has to run before any
 * edit, since it creates the document the other methods use. It reads the text from an open editor
 * window when the file is open there, and from disk otherwise. Save writes back to the place the
 * text came from. The Add methods return false when the entry exists or the document has no root,
 * and they never change attributes that are already set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using EnvDTE;
using VsWebSite;

namespace Telerik.Reporting.Vs.Common
{
    internal class ConfigFileEditor
    {
        private readonly IServiceProvider provider;
        private readonly string configurationPath;
        internal XmlDocument xmlDocument;

        // Used to store the insertion position for replacing the target in the config file
        private EditPoint startPoint;
        private EditPoint endPoint;

        protected IServiceProvider Provider { get { return provider; } }
        protected XmlDocument XmlDocument { get { return xmlDocument; } }

        /// <summary>
        /// The configuration path is null when the project has no matching config item.
        /// </summary>
        public ConfigFileEditor(IServiceProvider provider, DTEProject project)
            :this(provider, ConfigFileEditor.GetWebConfigPath(project.ProjectItems, project.IsWebProject))
        {
        }

        public ConfigFileEditor(IServiceProvider provider, string configurationPath)
        {
            this.provider = provider;
            this.configurationPath = configurationPath;
        }

        /// <summary>
        /// The lookup searches the whole document, but a new connectionStrings element is only
        /// created or reused as a direct child of the root.
        /// </summary>
        public bool AddConnectionString(string name, string connectionString, string provider)
        {
            XmlElement configurationRoot = this.xmlDocument.DocumentElement;
            if (configurationRoot == null)
            {
                return false;
            }

            XmlNode configuration = configurationRoot.SelectSingleNode("//connectionStrings/add[@name=" + ToXPathLiteral(name) + "]");
            if (configuration != null)
            {
                return false;
            }

            XmlNode connectionStrings = GetOrCreateElement(configurationRoot, "connectionStrings");
            XmlElement add = CreateChildElement(connectionStrings, "add");
            this.AddAttribute(add, "name", name);
            this.AddAttribute(add, "connectionString", connectionString);
            this.AddAttribute(add, "providerName", provider);

            return true;
        }

        /// <summary>
        /// Returns false when a dependentAssembly for this name already exists, whatever its
        /// versions, so an existing redirect is never updated.
        /// </summary>
        public bool AddBindingRedirect(string assemblyName, string culture, string publicKeyToken, string newVersion)
        {
            XmlElement configurationRoot = this.xmlDocument.DocumentElement;

            if (configurationRoot == null || IsBindingRedirectAvailable(assemblyName))
            {
                return false;
            }

            XmlNode runtime = GetOrCreateElement(configurationRoot, "runtime");
            XmlNode assemblyBindingNode = GetAssemblyBinding(runtime, this.xmlDocument.NameTable);

            // New elements take the namespace of the assemblyBinding element they go under,
            // whether that is the assembly binding namespace or none.
            string namespaceURI = assemblyBindingNode.NamespaceURI;

            XmlElement dependentAssemblyNode = this.CreateChildElement(assemblyBindingNode, "dependentAssembly", namespaceURI);
            XmlElement dependentAssemblyIdentity = this.CreateChildElement(dependentAssemblyNode, "assemblyIdentity", namespaceURI);
            this.AddAttribute(dependentAssemblyIdentity, "name", assemblyName);
            this.AddAttribute(dependentAssemblyIdentity, "culture", culture);
            this.AddAttribute(dependentAssemblyIdentity, "publicKeyToken", publicKeyToken);
            XmlElement bindingRedirect = this.CreateChildElement(dependentAssemblyNode, "bindingRedirect", namespaceURI);
            // The range covers every version number, so all requests for the assembly are sent to
            // newVersion.
            this.AddAttribute(bindingRedirect, "oldVersion", "0.0.0.0-65535.65535.65535.65535");
            this.AddAttribute(bindingRedirect, "newVersion", newVersion);

            return true;
        }

        /// <summary>
        /// Prefers an assemblyBinding in the assembly binding namespace. Otherwise
        /// GetOrCreateElement finds or creates one with no namespace, because its unprefixed XPath
        /// matches only elements with no namespace.
        /// </summary>
        internal XmlNode GetAssemblyBinding(XmlNode runtime, XmlNameTable nameTable)
        {
            XmlNamespaceManager manager = new XmlNamespaceManager(nameTable);
            manager.AddNamespace("ns", "urn:schemas-microsoft-com:asm.v1");
            XmlNode assemblyBindingNode = runtime.SelectSingleNode("ns:assemblyBinding", manager);
            if (assemblyBindingNode == null)
            {
                assemblyBindingNode = this.GetOrCreateElement(runtime, "assemblyBinding");
            }
            return assemblyBindingNode;
        }

        public bool IsBindingRedirectAvailable(string assemblyName)
        {
            XmlElement configurationRoot = this.xmlDocument.DocumentElement;
            if (configurationRoot == null)
            {
                return false;
            }

            // The binding elements are matched by local name, so identities are found both inside
            // an assemblyBinding in the assembly binding namespace and in one without a namespace.
            XmlNode configuration = configurationRoot.SelectSingleNode(
                  "//runtime/*[local-name()='assemblyBinding']/*[local-name()='dependentAssembly']/*[local-name()='assemblyIdentity'][@name=" + ToXPathLiteral(assemblyName) + "]");
            return configuration != null;
        }

        public bool AddMvcNamespace(string namespaceName)
        {
            XmlElement configurationRoot = this.XmlDocument.DocumentElement;
            if (configurationRoot == null)
            {
                return false;
            }

            XmlNode configurationNode = configurationRoot.SelectSingleNode(
                "//system.web.webPages.razor/pages/namespaces/add[@namespace=" + ToXPathLiteral(namespaceName) + "]");
            if (configurationNode != null)
            {
                return false;
            }

            XmlNode webPageRazorNode = this.GetOrCreateElement(configurationRoot, "system.web.webPages.razor");
            XmlNode pagesNode = this.GetOrCreateElement(webPageRazorNode, "pages");
            // AddAttribute keeps a pageBaseType that is already present, so an existing value is
            // not overwritten.
            this.AddAttribute(pagesNode, "pageBaseType", "System.Web.Mvc.WebViewPage");
            XmlNode namespacesNode = this.GetOrCreateElement(pagesNode, "namespaces");
            XmlElement newNamespaceNode = this.CreateChildElement(namespacesNode, "add");
            this.AddAttribute(newNamespaceNode, "namespace", namespaceName);

            return true;
        }

        /// <summary>
        /// Load comes first so that the document exists even when the file cannot be made writable;
        /// the result reports only whether it is writable.
        /// </summary>
        public bool Edit()
        {
            this.Load();

            return this.BeginEdit();
        }

        public bool BeginEdit()
        {
            DTE dte = this.provider.GetService(typeof(DTE)) as DTE;

            return DTEHelper.EnsureFileIsWritable(dte, this.configurationPath);
        }

        public void Load()
        {
            // With no resolver, external resources named in the file are not fetched while
            // loading.
            this.xmlDocument = new XmlDocument();
            this.xmlDocument.XmlResolver = null;
            // The edit points are cleared so that a document loaded from disk is never saved into
            // an editor window left from an earlier load.
            this.startPoint = null;
            this.endPoint = null;

            DTE dte = this.provider.GetService(typeof(DTE)) as DTE;
            if (!LoadWebConfigFromOpenDocuments(dte, configurationPath))
            {
                LoadWebConfigFromFile(configurationPath);
            }
        }

        public void Save()
        {
            // Edit points exist only when Load took the text from an open editor, so the whole
            // buffer is replaced and the window stays in sync; otherwise the file on disk is
            // written.
            if (this.startPoint != null)
            {
                using (StringWriter outputWriter = new StringWriter())
                {
                    using (XmlTextWriter xmlWriter = new XmlTextWriter(outputWriter))
                    {
                        xmlWriter.Formatting = System.Xml.Formatting.Indented;
                        this.xmlDocument.WriteTo(xmlWriter);
                        this.startPoint.ReplaceText(this.endPoint, outputWriter.ToString(), (int)vsEPReplaceTextOptions.vsEPReplaceTextAutoformat);
                    }
                }
            }
            else
            {
                DTE dte = this.provider.GetService(typeof(DTE)) as DTE;
                if (DTEHelper.EnsureFileIsWritable(dte, this.configurationPath))
                {
                    this.xmlDocument.Save(this.configurationPath);
                }
            }
        }

        /// <summary>
        /// The name is used as an unprefixed XPath on direct children, so an element in a namespace
        /// is not found and a new one is created without a namespace.
        /// </summary>
        internal XmlNode GetOrCreateElement(XmlNode parentNode, string name)
        {
            XmlNode node = parentNode.SelectSingleNode(name);
            return node ?? this.CreateChildElement(parentNode, name);
        }

        protected XmlElement CreateChildElement(XmlNode parentNode, string name)
        {
            XmlElement element = this.xmlDocument.CreateElement(name);
            parentNode.AppendChild(element);
            return element;
        }

        protected XmlElement CreateChildElement(XmlNode parentNode, string name, string namespaceUri)
        {
            XmlElement element = this.xmlDocument.CreateElement(name, namespaceUri);
            parentNode.AppendChild(element);
            return element;
        }

        /// <summary>
        /// A set attribute is left unchanged, so repeated calls cannot overwrite values already in
        /// the file.
        /// </summary>
        protected void AddAttribute(XmlNode target, string name, string value)
        {
            if (target.Attributes.GetNamedItem(name) != null)
            {
                return;
            }

            XmlAttribute attribute = this.xmlDocument.CreateAttribute(name);
            attribute.Value = value;
            target.Attributes.Append(attribute);
        }

        public static string GetWebConfigPath(ProjectItems configSiblings, bool isWebProject)
        {
            ProjectItem configFileProjectItem;
            if (ProjectItemsManager.TryGetProjectItem(configSiblings, ConfigFileEditor.GetConfigFileName(isWebProject), out configFileProjectItem))
            {
                return configFileProjectItem.get_FileNames(0);
            }
            else
            {
                return null;
            }
        }

        public static string GetConfigFileName(bool isWebProject)
        {
            return isWebProject ? "Web.Config" : "App.Config";
        }

        /// <summary>
        /// Loads the web configuration from file.
        /// </summary>
        /// <param name="configurationPath">The full path and file name of the web configuration file.</param>
        private void LoadWebConfigFromFile(string configurationPath)
        {
            this.xmlDocument.Load(configurationPath);
        }

        /// <summary>
        /// Loads the web configuration from open documents.
        /// </summary>
        /// <param name="dte">The DTE interface object reference.</param>
        /// <param name="configurationPath">The full path and file name of the web configuration file.</param>
        private bool LoadWebConfigFromOpenDocuments(DTE dte, string configurationPath)
        {
            // Without DTE there is no list of open documents, so loading falls back to the file on
            // disk.
            if (dte == null)
                return false;
            try
            {
                foreach (Document document in dte.Documents)
                {
                    // The comparison is exact and case-sensitive, so a path that differs only in
                    // letter case loads from disk instead.
                    if (document.FullName == configurationPath)
                    {
                        TextDocument textDocument = (TextDocument)document.Object("TextDocument");
                        this.startPoint = textDocument.CreateEditPoint(textDocument.StartPoint);
                        this.endPoint = textDocument.CreateEditPoint(textDocument.EndPoint);
                        string docText = this.startPoint.GetText(this.endPoint);
                        this.xmlDocument.LoadXml(docText);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError("Can not load open configuration file.");
                Trace.TraceError(e.ToString());
                // The file is read from disk instead, so Save must not write over the editor's
                // text.
                this.startPoint = null;
                this.endPoint = null;
            }

            return false;
        }

        public XmlNode SelectSingleNode(string nodePath)
        {
            return this.XmlDocument.SelectSingleNode(nodePath);
        }

        /// <summary>
        /// Builds an XPath string literal for any value, since XPath 1.0 has no escape sequence.
        /// O'Brien has no double quote, so it becomes "O'Brien". A value holding both kinds of
        /// quote, a'b"c, becomes concat('a',"'",'b"c').
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
            {
                return "''";
            }

            if (value.IndexOf('\'') < 0)
            {
                return "'" + value + "'";
            }

            if (value.IndexOf('"') < 0)
            {
                return "\"" + value + "\"";
            }

            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
    }
}
