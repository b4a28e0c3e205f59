using System.Linq;
using Telerik.Reporting.UpgradeWizard.Engine.Utilities;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// A .resx file whose entries name types of product assemblies.
    /// </summary>
    internal class ResourceItem : UpgradeItem
    {
        private ResourceFile resourceFile;

        public ResourceItem(UpgradeContext context, IEnvDTEProjectItem projectItem)
            : base(context, Engine.FileType.Resource, projectItem)
        {
        }

        protected override bool AnalyzeInternal()
        {
            this.resourceFile = new ResourceFile(this.FileName);
            return this.TakeProductVersion(this.resourceFile.AssemblyNames.Select(name => name.FullName));
        }

        /// <summary>
        /// The entries are written again with the types of the mapped assemblies, which are
        /// loaded from the installed product.
        /// </summary>
        protected override void UpgradeInternal()
        {
            Mapping mapping = this.GetMapping();
            if (mapping == null)
            {
                return;
            }
            this.ReplaceProductAssemblies(this.resourceFile.AssemblyNames, n => n.FullName, (n, newName) => newName, mapping);
            this.resourceFile.Save();
        }
    }
}
