/*
 * Reads a configuration file and rewrites its product references and type names to the target
 * version. AnalyzeInternal parses the file into configFile and passes the reference assemblies,
 * plus the assembly-qualified forms of every type that TypeNames gathers, to TakeProductVersion.
 * UpgradeInternal then edits that same parsed object and saves it, so analysis has to run before
 * the upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using Telerik.Reporting.UpgradeWizard.Engine.Utilities;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// A configuration file: its assembly references and the types of its handlers, sections,
    /// rendering extensions and session providers.
    /// </summary>
    internal class ConfigItem : UpgradeItem
    {
        /// <summary>
        /// Created by AnalyzeInternal and then changed and saved by UpgradeInternal; it is null
        /// until analysis has run.
        /// </summary>
        private ConfigFile configFile;

        public ConfigItem(UpgradeContext context, IEnvDTEProjectItem projectItem)
            : base(context, Engine.FileType.Config, projectItem)
        {
        }

        /// <summary>
        /// The Type values of the five collections, in this order, as one lazy sequence, so it
        /// reflects the collections as they are each time it is read.
        /// </summary>
        private IEnumerable<string> TypeNames
        {
            get
            {
                // A type name can carry its assembly, so each one is turned into an
                // assembly-qualified name before it is checked alongside the plain reference
                // assemblies.
                return this.configFile.HttpHandlers.Select(h => h.Type)
                    .Concat(this.configFile.ServerHandlers.Select(h => h.Type))
                    .Concat(this.configFile.ConfigSections.Select(s => s.Type))
                    .Concat(this.configFile.RenderExtensions.Select(e => e.Type))
                    .Concat(this.configFile.SessionProviders.Select(p => p.Type));
            }
        }

        protected override bool AnalyzeInternal()
        {
            this.configFile = new ConfigFile(this.FileName);
            return this.TakeProductVersion(this.configFile.ConfigReferences.Select(r => r.Assembly)
                .Concat(this.TypeNames.Select(t => TypeNamesHelper.GetAssemblyQualifiedName(t))));
        }

        protected override void UpgradeInternal()
        {
            Mapping mapping = this.GetMapping();
            // With no mapping nothing is changed and the file is not saved.
            if (mapping == null)
            {
                return;
            }
            // Each replaced reference is a new ConfigReference built from the old one, with its
            // Assembly set to the mapped full name.
            this.ReplaceProductAssemblies(this.configFile.ConfigReferences, r => r.Assembly, (r, newName) => new ConfigReference(r) { Assembly = newName.FullName }, mapping);
            this.configFile.HttpHandlers.ForEach(h => h.Type = this.UpgradeTypeName(h.Type, mapping));
            this.configFile.ServerHandlers.ForEach(h => h.Type = this.UpgradeTypeName(h.Type, mapping));
            this.configFile.ConfigSections.ForEach(s => s.Type = this.UpgradeTypeName(s.Type, mapping));
            this.configFile.RenderExtensions.ForEach(e => e.Type = this.UpgradeTypeName(e.Type, mapping));
            this.configFile.SessionProviders.ForEach(p => p.Type = this.UpgradeTypeName(p.Type, mapping));
            // A single save after all six collections have been edited.
            this.configFile.Save();
        }
    }
}
