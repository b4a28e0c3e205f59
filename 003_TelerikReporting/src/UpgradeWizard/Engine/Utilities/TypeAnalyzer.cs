using System;
using System.Reflection;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    /// <summary>
    /// Records the assembly names seen in type names, then leaves resolution to Type.GetType
    /// without loading those assemblies itself.
    /// </summary>
    internal class TypeAnalyzer : TypeResolver
    {
        public TypeAnalyzer()
            : base()
        {
        }

        public override Type ProcessNonGenericTypeName(string nonGenericTypeName, bool throwOnError, bool ignoreCase)
        {
            string assemblyQualifiedName = TypeNamesHelper.GetAssemblyQualifiedName(nonGenericTypeName);
            if (!string.IsNullOrEmpty(assemblyQualifiedName))
            {
                AssemblyName assemblyName = new AssemblyName(assemblyQualifiedName);
                // Names with no version are not recorded, since they cannot pin a version.
                if (null != assemblyName.Version && !assemblyNames.Contains(assemblyName))
                {
                    assemblyNames.Add(assemblyName);
                }
            }

            // The analyzer only records names, so a type that does not load is no error (Mono's
            // ResX reader asks with throwOnError set).
            return Type.GetType(nonGenericTypeName, false, ignoreCase);
        }
    }
}
