/*
 * Checks a project's assembly references against a condition by reading the project file from disk
 * and turning each reference into an assembly name.
 */
namespace Telerik.Reporting.Vs.Common
{
    using EnvDTE;
    using System;
    using System.Diagnostics;
    using System.Reflection;

    internal static class ProjectExtensions
    {
        /// <summary>
        /// Returns false at the first reference whose name fails the predicate and true otherwise,
        /// including when there are no references; references whose name cannot be read are
        /// skipped.
        /// </summary>
        public static bool VerifyReferences(this Project project, Func<AssemblyName, bool> predicate)
        {
            var filePath = project.FullName;
            var projectFile = new ProjectFile(filePath);
            foreach (var assemblyReference in projectFile.AssemblyReferences)
            {
                var assemblyName = GetAssemblyName(assemblyReference);
                if (assemblyName != null && !predicate(assemblyName))
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Uses Include when it is set, otherwise Exclude. A value that is not a valid assembly
        /// name is traced and gives null, as do two empty values.
        /// </summary>
        public static AssemblyName GetAssemblyName(AssemblyReference reference)
        {
            try
            {
                if (!string.IsNullOrEmpty(reference.Include))
                {
                    return new AssemblyName(reference.Include);
                }

                if (!string.IsNullOrEmpty(reference.Exclude))
                {
                    return new AssemblyName(reference.Exclude);
                }
            }
            catch(Exception error)
            {
                Trace.TraceError("Can not verify {0} reference: {1}", reference.Name, error);
            }

            return null;
        }
    }
}
