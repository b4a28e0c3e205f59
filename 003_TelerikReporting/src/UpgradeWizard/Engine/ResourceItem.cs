using System.Linq;
using System.Reflection;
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
            : base(context)
        {
            this.FileType = Engine.FileType.Resource;
            this.FileName = projectItem.Files[0];
            this.ItemName = projectItem.Name;
        }

        protected override bool AnalyzeInternal()
        {
            this.resourceFile = new ResourceFile(this.FileName);
            AssemblyName productAssembly = this.resourceFile.AssemblyNames.FirstOrDefault(this.Products.ContainsAssembly);
            this.Version = productAssembly == null ? null : productAssembly.Version;
            return productAssembly != null;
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
            foreach (AssemblyName assemblyName in new AssemblyNames(this.resourceFile.AssemblyNames))
            {
                if (!this.Products.ContainsAssembly(assemblyName))
                {
                    continue;
                }
                this.resourceFile.AssemblyNames.Remove(assemblyName);
                foreach (AssemblyName newName in mapping.ResolveAssembly(assemblyName) ?? new Assemblies())
                {
                    if (!this.resourceFile.AssemblyNames.Contains(newName))
                    {
                        this.resourceFile.AssemblyNames.Add(newName);
                    }
                }
            }
            this.resourceFile.Save();
        }
    }
}
