/*
 * Points the AssemblyReferences base at the ProjectReference items of an MSBuild project file by
 * overriding its XPath queries and node name. It also makes the base create references that are
 * written back as ProjectReference elements.
 */
namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// Holds the project file's ProjectReference items.
    /// </summary>
    internal class ProjectReferences : AssemblyReferences
    {
        protected override string ItemGroupPath
        {
            // Selects only item groups that hold at least one ProjectReference, whereas
            // ReferencePath selects the items themselves.
            get { return "prj:Project/prj:ItemGroup[prj:ProjectReference]"; }
        }

        protected override string ReferencePath
        {
            get { return "prj:Project/prj:ItemGroup/prj:ProjectReference"; }
        }

        protected override string Node
        {
            get { return "prj:ProjectReference"; }
        }

        public override AssemblyReference CreateReference()
        {
            return new ProjectReference();
        }

        /// <summary>A reference written back as a ProjectReference element.</summary>
        private class ProjectReference : AssemblyReference
        {
            protected override string Element
            {
                get { return "ProjectReference"; }
            }
        }
    }
}
