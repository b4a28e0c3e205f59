/*
 * Implements the designer type resolution service used by the resx nodes. It prefers assembly
 * names registered through ReferenceAssembly over the versions written in a type name. Loaded
 * assemblies are cached, and generic names are resolved argument by argument. Subclasses share the
 * name collection through a protected field.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    internal class TypeResolver : ITypeResolutionService
    {
        /// <summary>
        /// Protected so a subclass can add names while types are being resolved.
        /// </summary>
        protected Vs.Common.AssemblyNames assemblyNames;
        private AssemblyCache assemblyCache;

        public Vs.Common.AssemblyNames AssemblyNames
        {
            get
            {
                return this.assemblyNames;
            }
        }

        public TypeResolver()
        {
            this.assemblyNames = new Vs.Common.AssemblyNames();
            this.assemblyCache = new AssemblyCache();
        }

        public Assembly GetAssembly(AssemblyName assemblyName)
        {
            return this.GetAssembly(assemblyName, true);
        }

        /// <summary>
        /// Only successful loads are cached, so a failing name is tried again on each request. With
        /// throwOnError false, a failure returns null.
        /// </summary>
        public Assembly GetAssembly(AssemblyName assemblyName, bool throwOnError)
        {
            if (this.assemblyCache.Contains(assemblyName))
            {
                return this.assemblyCache[assemblyName];
            }

            try
            {
                Assembly assembly = this.LoadAssembly(assemblyName);
                this.assemblyCache[assemblyName] = assembly;
                return assembly;
            }
            catch (Exception)
            {
                if (throwOnError)
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// Matches by simple name only, so a registered name replaces the requested version.
        /// Example: a request for Foo version 1.0 loads the registered Foo 2.0.
        /// </summary>
        private Assembly LoadAssembly(AssemblyName assemblyName)
        {
            foreach (AssemblyName referencedAssemblyName in this.assemblyNames)
            {
                if (referencedAssemblyName.Name == assemblyName.Name)
                {
                    return Assembly.Load(referencedAssemblyName);
                }
            }

            return Assembly.Load(assemblyName);
        }

        public virtual Type GetType(string typeName)
        {
            return this.GetType(typeName, true);
        }

        public virtual Type GetType(string typeName, bool throwOnError)
        {
            return this.GetType(typeName, throwOnError, false);
        }

        /// <summary>
        /// Each argument is resolved through this resolver, and its full assembly-qualified name
        /// goes into the emptied declaration, which the framework then loads. An argument that does
        /// not resolve is left out of the rebuilt name.
        /// </summary>
        public virtual Type GetType(string typeName, bool throwOnError, bool ignoreCase)
        {
            if (TypeNamesHelper.IsGenericType(typeName))
            {
                string genericTypeDeclaration = TypeNamesHelper.GetGenericTypeDeclaration(typeName);
                foreach (var innerTypeName in TypeNamesHelper.GetInnerTypeNames(typeName, false))
                {
                    Type innerType = this.GetType(innerTypeName, false, ignoreCase);
                    if (null != innerType)
                    {
                        genericTypeDeclaration = TypeNamesHelper.AddTypeNameToGenericTypeDeclaration(
                            genericTypeDeclaration,
                            innerType.AssemblyQualifiedName);
                    }
                }

                return Type.GetType(genericTypeDeclaration, throwOnError, ignoreCase);
            }

            return this.ProcessNonGenericTypeName(typeName, throwOnError, ignoreCase);
        }

        /// <summary>
        /// With an assembly part, that assembly is loaded through the redirect and the short name
        /// is looked up in it. Without one, the registered assemblies are searched in order. When
        /// neither finds the type, the framework lookup decides, and throws only if throwOnError is
        /// set.
        /// </summary>
        public virtual Type ProcessNonGenericTypeName(string nonGenericTypeName, bool throwOnError, bool ignoreCase)
        {
            string name, assemblyQualifiedName;
            TypeNamesHelper.GetShortAndQualifiedName(nonGenericTypeName, out name, out assemblyQualifiedName);

            if (!string.IsNullOrEmpty(assemblyQualifiedName))
            {
                AssemblyName assemblyName = new AssemblyName(assemblyQualifiedName);
                Assembly assembly = this.GetAssembly(assemblyName, false);

                if (null != assembly)
                {
                    Type type = assembly.GetType(name, false, ignoreCase);
                    if (null != type)
                    {
                        return type;
                    }
                }
            }
            else
            {
                foreach (AssemblyName referencedAssemblyName in this.assemblyNames)
                {
                    Assembly assembly = this.GetAssembly(referencedAssemblyName, false);

                    if (null != assembly)
                    {
                        Type type = assembly.GetType(nonGenericTypeName, false, ignoreCase);
                        if (null != type)
                        {
                            return type;
                        }
                    }
                }
            }

            return Type.GetType(nonGenericTypeName, throwOnError, ignoreCase);
        }

        /// <summary>
        /// Duplicates are skipped, so a name is registered once.
        /// </summary>
        public void ReferenceAssembly(AssemblyName assemblyName)
        {
            if (!this.assemblyNames.Contains(assemblyName))
            {
                this.assemblyNames.Add(assemblyName);
            }
        }

        public string GetPathOfAssembly(AssemblyName assemblyName)
        {
            return assemblyName.CodeBase;
        }
    }
}
