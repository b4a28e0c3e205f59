/*
 * Wraps the assembly directives of one content file as an upgrade item. Analysis reports whether
 * any directive names a versioned product assembly and records that version. Upgrade replaces each
 * such directive with copies that point at the assemblies the version mapping resolves to. The
 * directives collection passed to the constructor is edited in place, and upgrade depends on
 * analysis having set Version, because GetMapping returns null without it.
 */
using System.Reflection;
using Telerik.Reporting.UpgradeWizard.Engine.Utilities;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    internal class AssemblyDirectivesItem : UpgradeItem
    {
        private readonly AssemblyDirectives assemblyDirectives;

        public AssemblyDirectivesItem(
            UpgradeContext context, string fileName, AssemblyDirectives assemblyDirectives)
            : base(context)
        {
            this.assemblyDirectives = assemblyDirectives;

            // Content type makes IsReadOnly in the base class skip the read-only check for this
            // item.
            this.FileType = Engine.FileType.Content;
            this.FileName = fileName;
            this.ItemName = "Assembly Directives";
        }

        protected override bool AnalyzeInternal()
        {
            foreach (AssemblyDirective assemblyDirective in this.assemblyDirectives)
            {
                // Directives without a name, such as ones that only carry a Src, cannot be matched
                // against a product and are skipped.
                if (!string.IsNullOrEmpty(assemblyDirective.Name))
                {
                    AssemblyName assemblyName = new AssemblyName(assemblyDirective.Name);
                    if (null != assemblyName.Version)
                    {
                        if (this.Products.ContainsAssembly(assemblyName))
                        {
                            // The first matching directive decides the version, and later
                            // directives are not examined.
                            this.Version = assemblyName.Version;

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        protected override void UpgradeInternal()
        {
            // Null when analysis found no version or the context has no target version, and then
            // nothing changes.
            Mapping mapping = GetMapping();
            if (mapping != null)
            {
                // Enumerating a copy lets the loop remove and add entries on the live collection
                // without disturbing its enumerator.
                AssemblyDirectives clonedDirectives = 
                    new AssemblyDirectives(this.assemblyDirectives);
                foreach (AssemblyDirective assemblyDirective in clonedDirectives)
                {
                    if (!string.IsNullOrEmpty(assemblyDirective.Name))
                    {
                        AssemblyName assemblyName = new AssemblyName(assemblyDirective.Name);
                        if (null != assemblyName.Version)
                        {
                            if (this.Products.ContainsAssembly(assemblyName))
                            {
                                // The old directive is removed even when the mapping resolves
                                // nothing, so an unmapped product assembly drops out.
                                this.assemblyDirectives.Remove(assemblyDirective);

                                Assemblies resolvedAssemblies = mapping.ResolveAssembly(assemblyName);
                                if (resolvedAssemblies != null && resolvedAssemblies.Count > 0)
                                {
                                    foreach (AssemblyName resolvedAssemblyName in resolvedAssemblies)
                                    {
                                        // Copying the old directive keeps its other attributes,
                                        // such as Src; only the name becomes the resolved full
                                        // name.
                                        AssemblyDirective resolvedAssemblyDirective = new AssemblyDirective(assemblyDirective);
                                        resolvedAssemblyDirective.Name = resolvedAssemblyName.FullName;

                                        // Prevents duplicates when two old assemblies map to the
                                        // same new one.
                                        if (!this.assemblyDirectives.Contains(resolvedAssemblyDirective))
                                        {
                                            this.assemblyDirectives.Add(resolvedAssemblyDirective);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
