using System.Linq;
using System.Reflection;
using Telerik.Reporting.UpgradeWizard.Engine.Utilities;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// Upgrade item for the Register directives of one web page, the twin of
    /// AssemblyDirectivesItem; it edits the shared collection that the page later saves.
    /// </summary>
    internal class RegisterDirectivesItem : UpgradeItem
    {
        private readonly RegisterDirectives registerDirectives;

        public RegisterDirectivesItem(UpgradeContext context, string fileName, RegisterDirectives registerDirectives)
            : base(context)
        {
            this.registerDirectives = registerDirectives;
            this.FileType = Engine.FileType.Content;
            this.FileName = fileName;
            this.ItemName = "Register Directives";
        }

        protected override bool AnalyzeInternal()
        {
            AssemblyName productAssembly = this.registerDirectives
                .Where(directive => !string.IsNullOrEmpty(directive.Assembly))
                .Select(directive => this.GetProductAssembly(directive.Assembly))
                .FirstOrDefault(name => name != null);
            this.Version = productAssembly == null ? null : productAssembly.Version;
            return productAssembly != null;
        }

        /// <summary>
        /// Each mapped name replaces the old directive, keeping its other fields.
        /// </summary>
        protected override void UpgradeInternal()
        {
            Mapping mapping = this.GetMapping();
            if (mapping == null)
            {
                return;
            }
            foreach (RegisterDirective directive in new RegisterDirectives(this.registerDirectives))
            {
                AssemblyName productAssembly = string.IsNullOrEmpty(directive.Assembly) ? null : this.GetProductAssembly(directive.Assembly);
                if (productAssembly == null)
                {
                    continue;
                }
                this.registerDirectives.Remove(directive);
                foreach (AssemblyName newName in mapping.ResolveAssembly(productAssembly) ?? new Assemblies())
                {
                    var newDirective = new RegisterDirective(directive) { Assembly = newName.FullName };
                    if (!this.registerDirectives.Contains(newDirective))
                    {
                        this.registerDirectives.Add(newDirective);
                    }
                }
            }
        }
    }
}
