/*
 * Pairs a set of old assembly names with a set of new ones. Either side may be empty, and both
 * collections are created once and exposed for in-place editing.
 */
namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// Defines mapping rule from old assemblies to new assemblies
    /// </summary>
    internal class MappingRule
    {
        #region Fields

        private Assemblies oldAssemblies = new Assemblies();
        private Assemblies newAssemblies = new Assemblies();

        #endregion

        #region Properties

        internal Assemblies OldAssemblies
        {
            get { return oldAssemblies; }
        }

        internal Assemblies NewAssemblies
        {
            get { return newAssemblies; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each side is formatted by the Assemblies type's own ToString.
        /// </summary>
        public override string ToString()
        {
            return oldAssemblies + " ---> " + newAssemblies;
        }

        #endregion
    }
}
