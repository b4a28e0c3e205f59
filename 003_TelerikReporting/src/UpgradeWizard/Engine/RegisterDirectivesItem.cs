using System.Linq;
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
            return this.TakeProductVersion(this.registerDirectives.Select(directive => directive.Assembly));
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
            this.ReplaceProductAssemblies(this.registerDirectives, d => d.Assembly, (d, newName) => new RegisterDirective(d) { Assembly = newName.FullName }, mapping);
        }
    }
}
