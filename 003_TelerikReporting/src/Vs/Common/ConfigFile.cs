/*
 * Loads an XML configuration file into six editable lists: assembly references, system.web HTTP
 * handlers, system.webServer handlers, configSections entries, and the render extensions and
 * session providers of the reporting section. It then merges those lists back into the file on
 * save. Reading and writing both use a namespace manager whose "cfg" prefix is bound to the root
 * element's namespace. Callers change the lists through the properties between construction and
 * Save or SaveAs. Saving reloads the file, keeps the elements that match a list entry by that
 * entry's Equals key, deletes the ones that don't, and appends the list entries that had no match.
 */
using System.Xml;

namespace Telerik.Reporting.Vs.Common
{
    internal class ConfigFile
    {
        #region fields
        /// <summary>
        /// The path every save reloads its base document from, and the target of Save. The
        /// constructor sets it, and SaveAs changes it only after its save has run.
        /// </summary>
        private string fileName;
        /// <summary>
        /// These collections are created once in the constructor and never replaced, so callers
        /// edit them in place through the read-only properties. The Write methods work on copies
        /// and leave them unchanged.
        /// </summary>
        private ConfigReferences configReferences;
        private HttpHandlers httpHandlers;
        private ServerHandlers serverHandlers;
        private ConfigSections configSections;
        private RenderExtensions renderExtensions;
        private SessionProviders sessionProviders;
        #endregion 

        #region properties
        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }

        public ConfigReferences ConfigReferences
        {
            get
            {
                return this.configReferences;
            }
        }

        public HttpHandlers HttpHandlers
        {
            get
            {
                return this.httpHandlers;
            }
        }

        public ServerHandlers ServerHandlers
        {
            get
            {
                return this.serverHandlers;
            }
        }

        public ConfigSections ConfigSections
        {
            get
            {
                return this.configSections;
            }
        }

        public RenderExtensions RenderExtensions
        {
            get
            {
                return this.renderExtensions;
            }
        }

        public SessionProviders SessionProviders
        {
            get
            {
                return this.sessionProviders;
            }
        }
        #endregion

        /// <summary>
        /// The path is stored before Load reads it. If the file can't be loaded, construction fails
        /// and no collection is built.
        /// </summary>
        public ConfigFile(string fileName)
        {
            this.fileName = fileName;

            XmlDocument document = new XmlDocument();
            document.Load(this.fileName);

            XmlNamespaceManager manager = new XmlNamespaceManager(document.NameTable);
            // Binding the prefix to the root's own namespace makes every cfg: step match elements
            // in that namespace. A section written in another namespace is not found by any of the
            // paths below.
            if (document.DocumentElement != null)
            {
                manager.AddNamespace("cfg", document.DocumentElement.NamespaceURI);
            }

            // The collections have to exist before the Read calls, because those calls add to
            // them. A section that is absent from the file leaves its collection empty, not null.
            this.configReferences = new ConfigReferences();
            this.httpHandlers = new HttpHandlers();
            this.serverHandlers = new ServerHandlers();
            this.configSections = new ConfigSections();
            this.renderExtensions = new RenderExtensions();
            this.sessionProviders = new SessionProviders();

            this.ReadConfigReferences(document, manager);
            this.ReadHttpHandlers(document, manager);
            this.ReadServerHandlers(document, manager);
            this.ReadConfigSections(document, manager);
            this.ReadRenderExtensions(document, manager);
            this.ReadSessionProviders(document, manager);
        }

        #region methods
        /// <summary>
        /// Reloads, merges and overwrites the file at the current path.
        /// </summary>
        public void Save()
        {
            this.SaveAs(this.fileName);
        }

        /// <summary>
        /// The base document comes from this.fileName, not from the target. Everything outside the
        /// six managed sections is therefore copied from the current file as it is on disk at save
        /// time, including changes made to it after the constructor ran.
        /// </summary>
        public void SaveAs(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(this.fileName);

            XmlNamespaceManager manager = new XmlNamespaceManager(document.NameTable);
            if (document.DocumentElement != null)
            {
                manager.AddNamespace("cfg", document.DocumentElement.NamespaceURI);
            }

            // Each Write edits a different container node and they share no state, so their order
            // doesn't change the result.
            this.WriteConfigReferences(document, manager);
            this.WriteHttpHandlers(document, manager);
            this.WriteServerHandlers(document, manager);
            this.WriteConfigSections(document, manager);
            this.WriteRenderExtensions(document, manager);
            this.WriteSessionProviders(document, manager);

            // The file name changes only after every Write step and the save have run. If any of
            // them throws, the object still points at the old file.
            document.Save(fileName);
            this.fileName = fileName;
        }

        /// <summary>
        /// Action is the element's local name, so it is "add" or "remove". GetAttribute returns an
        /// empty string for a missing attribute, so Assembly is empty, not null, when the attribute
        /// is absent.
        /// </summary>
        private void ReadConfigReferences(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNode xmlNodeAssemblies = document.SelectSingleNode("cfg:configuration/cfg:system.web/cfg:compilation/cfg:assemblies", manager);
            if (xmlNodeAssemblies != null)
            {
                // The union keeps document order. Other children, such as clear, are not read, and
                // because the Write step inspects only these same two kinds, such children are
                // left in the file untouched.
                XmlNodeList xmlConfigReferences = xmlNodeAssemblies.SelectNodes("cfg:add|cfg:remove", manager);
                if (xmlConfigReferences != null)
                {
                    // The cast to XmlElement holds because the XPath selects only elements.
                    foreach (XmlElement xmlElement in xmlConfigReferences)
                    {
                        ConfigReference configReference = new ConfigReference();

                        configReference.Action = xmlElement.LocalName;
                        configReference.Assembly = xmlElement.GetAttribute("assembly");

                        this.configReferences.Add(configReference);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as ReadConfigReferences, applied to system.web/httpHandlers. Missing type,
        /// path, verb or validate attributes become empty strings.
        /// </summary>
        private void ReadHttpHandlers(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNode xmlNodeHandlers = document.SelectSingleNode("cfg:configuration/cfg:system.web/cfg:httpHandlers", manager);
            if (xmlNodeHandlers != null)
            {
                XmlNodeList xmlHttpHandlers = xmlNodeHandlers.SelectNodes("cfg:add|cfg:remove", manager);
                if (xmlHttpHandlers != null)
                {
                    foreach (XmlElement xmlElement in xmlHttpHandlers)
                    {
                        HttpHandler httpHandler = new HttpHandler();

                        httpHandler.Action = xmlElement.LocalName;
                        httpHandler.Type = xmlElement.GetAttribute("type");
                        httpHandler.Path = xmlElement.GetAttribute("path");
                        httpHandler.Verb = xmlElement.GetAttribute("verb");
                        httpHandler.Validate = xmlElement.GetAttribute("validate");

                        this.httpHandlers.Add(httpHandler);
                    }
                }
            }
        }

        /// <summary>
        /// Only name, type and action of what is read here later form the match key in
        /// WriteServerHandlers. Path, verb and preCondition are kept just for display and for
        /// entries that get appended.
        /// </summary>
        private void ReadServerHandlers(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNode xmlNodeHandlers = document.SelectSingleNode("cfg:configuration/cfg:system.webServer/cfg:handlers", manager);
            if (xmlNodeHandlers != null)
            {
                XmlNodeList xmlServerHandlers = xmlNodeHandlers.SelectNodes("cfg:add|cfg:remove", manager);
                if (xmlServerHandlers != null)
                {
                    foreach (XmlElement xmlElement in xmlServerHandlers)
                    {
                        ServerHandler serverHandler = new ServerHandler();

                        serverHandler.Action = xmlElement.LocalName;
                        serverHandler.Name = xmlElement.GetAttribute("name");
                        serverHandler.Type = xmlElement.GetAttribute("type");
                        serverHandler.Path = xmlElement.GetAttribute("path");
                        serverHandler.Verb = xmlElement.GetAttribute("verb");
                        serverHandler.PreCondition = xmlElement.GetAttribute("preCondition");

                        this.serverHandlers.Add(serverHandler);
                    }
                }
            }
        }

        /// <summary>
        /// Only section elements that are direct children of configSections match. A section nested
        /// inside another element under configSections is neither read nor touched on save.
        /// </summary>
        private void ReadConfigSections(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNodeList xmlNodeSections = document.SelectNodes("cfg:configuration/cfg:configSections/cfg:section", manager);
            if (xmlNodeSections != null)
            {
                foreach (XmlElement xmlElement in xmlNodeSections)
                {
                    ConfigSection configSection = new ConfigSection();

                    configSection.Name = xmlElement.GetAttribute("name");
                    configSection.Type = xmlElement.GetAttribute("type");
                    configSection.AllowLocation = xmlElement.GetAttribute("allowLocation");
                    configSection.AllowDefinition = xmlElement.GetAttribute("allowDefinition");

                    this.configSections.Add(configSection);
                }
            }
        }

        /// <summary>
        /// The RenderExtension constructor creates ExtensionParameters empty, and the nested
        /// Parameter elements are added to it.
        /// </summary>
        private void ReadRenderExtensions(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNodeList xmlNodeExtensions = document.SelectNodes("cfg:configuration/cfg:Telerik.Reporting/cfg:Extensions/cfg:Render/cfg:Extension", manager);
            if (xmlNodeExtensions != null)
            {
                foreach (XmlElement xmlElement in xmlNodeExtensions)
                {
                    RenderExtension renderExtension = new RenderExtension();

                    renderExtension.Name = xmlElement.GetAttribute("name");
                    renderExtension.Type = xmlElement.GetAttribute("type");
                    renderExtension.Description = xmlElement.GetAttribute("description");
                    renderExtension.Visible = xmlElement.GetAttribute("visible");

                    // The relative path is evaluated from this Extension element, so parameters
                    // never cross from one extension to another.
                    XmlNodeList parameters = xmlElement.SelectNodes("cfg:Parameters/cfg:Parameter", manager);
                    if (parameters != null)
                    {
                        foreach (XmlElement subElement in parameters)
                        {
                            ConfigParameter configParameter = new ConfigParameter();

                            configParameter.Name = subElement.GetAttribute("name");
                            configParameter.Value = subElement.GetAttribute("value");

                            renderExtension.ExtensionParameters.Add(configParameter);
                        }
                    }

                    this.renderExtensions.Add(renderExtension);
                }
            }
        }

        /// <summary>
        /// Mirrors ReadRenderExtensions for the session-state Providers list. Each provider gets
        /// its own ProviderParameters list filled from its Parameters/Parameter children.
        /// </summary>
        private void ReadSessionProviders(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNodeList xmlNodeProviders = document.SelectNodes("cfg:configuration/cfg:Telerik.Reporting/cfg:SessionState/cfg:Providers/cfg:Provider", manager);

            if (xmlNodeProviders != null)
            {
                foreach (XmlElement xmlElement in xmlNodeProviders)
                {
                    SessionProvider sessionProvider = new SessionProvider();

                    sessionProvider.Name = xmlElement.GetAttribute("name");
                    sessionProvider.Type = xmlElement.GetAttribute("type");

                    XmlNodeList parameters = xmlElement.SelectNodes("cfg:Parameters/cfg:Parameter", manager);
                    if (parameters != null)
                    {
                        foreach (XmlElement subElement in parameters)
                        {
                            ConfigParameter configParameter = new ConfigParameter();

                            configParameter.Name = subElement.GetAttribute("name");
                            configParameter.Value = subElement.GetAttribute("value");

                            sessionProvider.ProviderParameters.Add(configParameter);
                        }
                    }

                    this.sessionProviders.Add(sessionProvider);
                }
            }
        }

        /// <summary>
        /// Matches on full equality, since ConfigReference.Equals compares Action and Assembly.
        /// Example: the file holds add A and add B, and the list holds add A and add C. add A
        /// matches and is taken out of the copy. add B matches nothing, so its element is deleted.
        /// add C is still in the copy and is appended. The result is add A, add C.
        /// </summary>
        private void WriteConfigReferences(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNode xmlNodeAssemblies = document.SelectSingleNode("cfg:configuration/cfg:system.web/cfg:compilation/cfg:assemblies", manager);

            // If the assemblies element is missing, nothing is written, even when the list has
            // entries, because the container is never created here.
            if (xmlNodeAssemblies != null)
            {
                // Removing matched entries from a deep copy leaves this.configReferences whole, so
                // a second save merges the same list again.
                ConfigReferences configReferences = new ConfigReferences(this.configReferences);

                XmlNodeList xmlConfigReferences = xmlNodeAssemblies.SelectNodes("cfg:add|cfg:remove", manager);

                if (xmlConfigReferences != null)
                {
                    foreach (XmlElement xmlElement in xmlConfigReferences)
                    {
                        ConfigReference configReference = new ConfigReference();
                        configReference.Action = xmlElement.LocalName;
                        configReference.Assembly = xmlElement.GetAttribute("assembly");

                        // List.Remove drops only the first equal entry, so duplicates pair off one
                        // to one. Two identical file elements against one list entry keep the
                        // first element and delete the second.
                        if (!configReferences.Remove(configReference))
                        {
                            xmlNodeAssemblies.RemoveChild(xmlElement);
                        }
                    }
                }

                // New elements take the container's namespace URI. That places them in the same
                // default namespace as their siblings, so they aren't serialized with an empty
                // xmlns declaration.
                string namespaceURI = xmlNodeAssemblies.NamespaceURI;
                foreach (ConfigReference configReference in configReferences)
                {
                    // Action becomes the element name, so it must be a valid XML name such as add
                    // or remove. Appended elements always go after every kept element, whatever
                    // their position in the list.
                    XmlElement xmlElement = document.CreateElement(configReference.Action, namespaceURI);

                    if (!string.IsNullOrEmpty(configReference.Assembly))
                    {
                        xmlElement.SetAttribute("assembly", configReference.Assembly);
                    }

                    xmlNodeAssemblies.AppendChild(xmlElement);
                }
            }
        }

        /// <summary>
        /// The match key is Action plus Type, the fields HttpHandler.Equals compares. A kept
        /// element keeps its attributes from the file. Example: the file has add type X path a, and
        /// the list entry is add type X path b. They match, so the file still says path a after
        /// saving. Path, verb and validate reach the file only for entries that are appended.
        /// </summary>
        private void WriteHttpHandlers(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNode xmlNodeHandlers = document.SelectSingleNode("cfg:configuration/cfg:system.web/cfg:httpHandlers", manager);

            if (xmlNodeHandlers != null)
            {
                HttpHandlers httpHandlers = new HttpHandlers(this.httpHandlers);

                XmlNodeList xmlHttpHandlers = xmlNodeHandlers.SelectNodes("cfg:add|cfg:remove", manager);

                if (xmlHttpHandlers != null)
                {
                    foreach (XmlElement xmlElement in xmlHttpHandlers)
                    {
                        HttpHandler httpHandler = new HttpHandler();
                        httpHandler.Action = xmlElement.LocalName;
                        httpHandler.Type = xmlElement.GetAttribute("type");

                        if (!httpHandlers.Remove(httpHandler))
                        {
                            xmlNodeHandlers.RemoveChild(xmlElement);                            
                        }
                    }
                }

                string namespaceURI = xmlNodeHandlers.NamespaceURI;
                foreach (HttpHandler httpHandler in httpHandlers)
                {
                    XmlElement xmlElement = document.CreateElement(httpHandler.Action, namespaceURI);

                    // An empty or null value produces no attribute. This mirrors how Read turns a
                    // missing attribute into an empty string, so a handler read without a verb is
                    // written back without one.
                    if (!string.IsNullOrEmpty(httpHandler.Type))
                    {
                        xmlElement.SetAttribute("type", httpHandler.Type);
                    }

                    if (!string.IsNullOrEmpty(httpHandler.Path))
                    {
                        xmlElement.SetAttribute("path", httpHandler.Path);
                    }

                    if (!string.IsNullOrEmpty(httpHandler.Verb))
                    {
                        xmlElement.SetAttribute("verb", httpHandler.Verb);
                    }

                    if (!string.IsNullOrEmpty(httpHandler.Validate))
                    {
                        xmlElement.SetAttribute("validate", httpHandler.Validate);
                    }

                    xmlNodeHandlers.AppendChild(xmlElement);
                }
            }
        }

        /// <summary>
        /// The match key is Action, Name and Type. Path, verb and preCondition of a kept handlers
        /// element stay as they are in the file, and list values for them are written only for
        /// appended entries.
        /// </summary>
        private void WriteServerHandlers(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNode xmlNodeHandlers = document.SelectSingleNode("cfg:configuration/cfg:system.webServer/cfg:handlers", manager);

            if (xmlNodeHandlers != null)
            {
                ServerHandlers serverHandlers = new ServerHandlers(this.serverHandlers);

                XmlNodeList xmlServerHandlers = xmlNodeHandlers.SelectNodes("cfg:add|cfg:remove", manager);

                if (xmlServerHandlers != null)
                {
                    foreach (XmlElement xmlElement in xmlServerHandlers)
                    {
                        ServerHandler serverHandler = new ServerHandler();
                        serverHandler.Action = xmlElement.LocalName;
                        serverHandler.Name = xmlElement.GetAttribute("name");
                        serverHandler.Type = xmlElement.GetAttribute("type");

                        if (!serverHandlers.Remove(serverHandler))
                        {
                            xmlNodeHandlers.RemoveChild(xmlElement);
                        }
                    }
                }

                string namespaceURI = xmlNodeHandlers.NamespaceURI;
                foreach (ServerHandler serverHandler in serverHandlers)
                {
                    XmlElement xmlElement = document.CreateElement(serverHandler.Action, namespaceURI);

                    if (!string.IsNullOrEmpty(serverHandler.Name))
                    {
                        xmlElement.SetAttribute("name", serverHandler.Name);
                    }

                    if (!string.IsNullOrEmpty(serverHandler.Type))
                    {
                        xmlElement.SetAttribute("type", serverHandler.Type);
                    }

                    if (!string.IsNullOrEmpty(serverHandler.Path))
                    {
                        xmlElement.SetAttribute("path", serverHandler.Path);
                    }

                    if (!string.IsNullOrEmpty(serverHandler.Verb))
                    {
                        xmlElement.SetAttribute("verb", serverHandler.Verb);
                    }

                    if (!string.IsNullOrEmpty(serverHandler.PreCondition))
                    {
                        xmlElement.SetAttribute("preCondition", serverHandler.PreCondition);
                    }

                    xmlNodeHandlers.AppendChild(xmlElement);
                }
            }
        }

        /// <summary>
        /// Matches on Name and Type, so a kept section keeps its own allowLocation and
        /// allowDefinition. The element name is always section, since ConfigSection has no action
        /// field.
        /// </summary>
        private void WriteConfigSections(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNode xmlNodeSections = document.SelectSingleNode("cfg:configuration/cfg:configSections", manager);

            if (xmlNodeSections != null)
            {
                ConfigSections configSections = new ConfigSections(this.configSections);

                XmlNodeList xmlConfigSections = xmlNodeSections.SelectNodes("cfg:section", manager);

                if (xmlConfigSections != null)
                {
                    foreach (XmlElement xmlElement in xmlConfigSections)
                    {
                        ConfigSection configSection = new ConfigSection();
                        configSection.Name = xmlElement.GetAttribute("name");
                        configSection.Type = xmlElement.GetAttribute("type");

                        // A section that has the same name but a different type counts as a
                        // different entry. Its old element is deleted and the list entry is
                        // appended as a new section element.
                        if (!configSections.Remove(configSection))
                        {
                            xmlNodeSections.RemoveChild(xmlElement);
                        }
                    }
                }

                string namespaceURI = xmlNodeSections.NamespaceURI;
                foreach (ConfigSection configSection in configSections)
                {
                    XmlElement xmlElement = document.CreateElement("section", namespaceURI);

                    if (!string.IsNullOrEmpty(configSection.Name))
                    {
                        xmlElement.SetAttribute("name", configSection.Name);
                    }

                    if (!string.IsNullOrEmpty(configSection.Type))
                    {
                        xmlElement.SetAttribute("type", configSection.Type);
                    }

                    if (!string.IsNullOrEmpty(configSection.AllowLocation))
                    {
                        xmlElement.SetAttribute("allowLocation", configSection.AllowLocation);
                    }

                    if (!string.IsNullOrEmpty(configSection.AllowDefinition))
                    {
                        xmlElement.SetAttribute("allowDefinition", configSection.AllowDefinition);
                    }

                    xmlNodeSections.AppendChild(xmlElement);
                }
            }
        }

        /// <summary>
        /// Matches on Name and Type. A kept Extension element therefore keeps its description, its
        /// visible value and its whole Parameters subtree from the file, and list changes to those
        /// fields are written only for extensions that get appended.
        /// </summary>
        private void WriteRenderExtensions(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNode xmlNodeRender = document.SelectSingleNode("cfg:configuration/cfg:Telerik.Reporting/cfg:Extensions/cfg:Render", manager);
            if (xmlNodeRender != null)
            {
                RenderExtensions renderExtensions = new RenderExtensions(this.renderExtensions);

                XmlNodeList xmlRenderExtensions = xmlNodeRender.SelectNodes("cfg:Extension", manager);
                if (xmlRenderExtensions != null)
                {
                    foreach (XmlElement xmlElement in xmlRenderExtensions)
                    {
                        RenderExtension renderExtension = new RenderExtension();
                        renderExtension.Name = xmlElement.GetAttribute("name");
                        renderExtension.Type = xmlElement.GetAttribute("type");

                        if (!renderExtensions.Remove(renderExtension))
                        {
                            xmlNodeRender.RemoveChild(xmlElement);
                        }
                    }
                }

                string namespaceURI = xmlNodeRender.NamespaceURI;
                foreach (RenderExtension renderExtension in renderExtensions)
                {
                    XmlElement xmlElement = document.CreateElement("Extension", namespaceURI);

                    if (!string.IsNullOrEmpty(renderExtension.Name))
                    {
                        xmlElement.SetAttribute("name", renderExtension.Name);
                    }

                    if (!string.IsNullOrEmpty(renderExtension.Type))
                    {
                        xmlElement.SetAttribute("type", renderExtension.Type);
                    }

                    if (!string.IsNullOrEmpty(renderExtension.Description))
                    {
                        xmlElement.SetAttribute("description", renderExtension.Description);
                    }

                    if (!string.IsNullOrEmpty(renderExtension.Visible))
                    {
                        xmlElement.SetAttribute("visible", renderExtension.Visible);
                    }

                    // A Parameters child is created only when there is at least one parameter, so
                    // an extension without parameters is written as a bare Extension element.
                    if (renderExtension.ExtensionParameters.Count > 0)
                    {
                        XmlElement parametersNode = document.CreateElement("Parameters", namespaceURI);
                        foreach (ConfigParameter configParameter in renderExtension.ExtensionParameters)
                        {
                            XmlElement parameterNode = document.CreateElement("Parameter", namespaceURI);
                            if (!string.IsNullOrEmpty(configParameter.Name))
                            {
                                parameterNode.SetAttribute("name", configParameter.Name);
                            }
                            if (!string.IsNullOrEmpty(configParameter.Value))
                            {
                                parameterNode.SetAttribute("value", configParameter.Value);
                            }
                            parametersNode.AppendChild(parameterNode);
                        }
                        xmlElement.AppendChild(parametersNode);
                    }

                    xmlNodeRender.AppendChild(xmlElement);
                }
            }
        }

        /// <summary>
        /// Same merge as WriteRenderExtensions for Provider elements, keyed on Name and Type. A
        /// kept provider keeps its Parameters subtree from the file.
        /// </summary>
        private void WriteSessionProviders(XmlDocument document, XmlNamespaceManager manager)
        {
            XmlNode xmlNodeProviders = document.SelectSingleNode("cfg:configuration/cfg:Telerik.Reporting/cfg:SessionState/cfg:Providers", manager);
            if (xmlNodeProviders != null)
            {
                SessionProviders sessionProviders = new SessionProviders(this.sessionProviders);

                XmlNodeList xmlProvider = xmlNodeProviders.SelectNodes("cfg:Provider", manager);

                if (xmlProvider != null)
                {
                    foreach (XmlElement xmlElement in xmlProvider)
                    {
                        SessionProvider sessionProvider = new SessionProvider();
                        sessionProvider.Name = xmlElement.GetAttribute("name");
                        sessionProvider.Type = xmlElement.GetAttribute("type");

                        if (!sessionProviders.Remove(sessionProvider))
                        {
                            xmlNodeProviders.RemoveChild(xmlElement);
                        }
                    }
                }

                string namespaceURI = xmlNodeProviders.NamespaceURI;
                foreach (SessionProvider sessionProvider in sessionProviders)
                {
                    XmlElement xmlElement = document.CreateElement("Provider", namespaceURI);

                    if (!string.IsNullOrEmpty(sessionProvider.Name))
                    {
                        xmlElement.SetAttribute("name", sessionProvider.Name);
                    }

                    if (!string.IsNullOrEmpty(sessionProvider.Type))
                    {
                        xmlElement.SetAttribute("type", sessionProvider.Type);
                    }

                    // An empty ProviderParameters list writes no Parameters child. Each parameter
                    // attribute is written only when its value is non-empty.
                    if (sessionProvider.ProviderParameters.Count > 0)
                    {
                        XmlElement parametersNode = document.CreateElement("Parameters", namespaceURI);
                        foreach (ConfigParameter configParameter in sessionProvider.ProviderParameters)
                        {
                            XmlElement parameterNode = document.CreateElement("Parameter", namespaceURI);
                            if(!string.IsNullOrEmpty(configParameter.Name))
                            {
                                parameterNode.SetAttribute("name", configParameter.Name);
                            }
                            if(!string.IsNullOrEmpty(configParameter.Value))
                            {
                                parameterNode.SetAttribute("value", configParameter.Value);
                            }
                            parametersNode.AppendChild(parameterNode);
                        }
                        xmlElement.AppendChild(parametersNode);
                    }

                    xmlNodeProviders.AppendChild(xmlElement);
                }
            }
        }
        #endregion
    }
}
