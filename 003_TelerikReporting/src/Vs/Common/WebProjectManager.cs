/*
 * Extends ProjectManager with a NuGet manager sharing its project, provider and Tracer, and
 * ensures a package's assemblies are referenced at a compatible version, installing the package
 * otherwise or when an update is required.
 */
using System;
using EnvDTE;
using EnvDTE80;
using NuGet.VisualStudio;
using System.Collections.Generic;
using System.Xml.Serialization;
using VSLangProj;

namespace Telerik.Reporting.Vs.Common
{
    class WebProjectManager : ProjectManager
    {
        readonly NugetManager packageManager;
        public WebProjectManager(Project project, IServiceProvider provider):base (project, provider)
        {
            packageManager = new NugetManager(project, provider, Tracer);
        }

        public void EnsurePackageVersion(IEnumerable<AssemblyIdentifier> packageAssemblies, string originPackage, string packageVersion)
        {
            Tracer.Trace("Verify {0} package version", originPackage);
            var actualReferences = References;
            foreach (var assembly in packageAssemblies )
            {
                var reference = actualReferences.Find(assembly.Name);
                if (reference == null || !IsReferencedVersionCompatible(assembly, reference.Version))
                {
                    packageManager.InstallPackage(originPackage, packageVersion);
                    // Stops at the first missing or incompatible assembly, since one install
                    // covers the package; the update check below is then skipped.
                    return;    
                }
            }
            // Reached only when every listed assembly is referenced and compatible, including when
            // packageAssemblies is empty.
            if (packageManager.IsPackageUpdateRequired(originPackage, packageVersion))
            {
                Tracer.Trace("Package {0} update is required.", originPackage);
                packageManager.InstallPackage(originPackage, packageVersion);
            }
        }
    }
}
