/*
 * Lets the process load certain Telerik assemblies from resources embedded in this executable.
 * InstallResolver hooks the current domain's AssemblyResolve event, which the runtime raises only
 * after its normal probing fails. OnAssemblyResolve turns the requested name into a resource name,
 * copies that resource into a byte array with ReadBytes, and loads it from memory.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    internal static class AssemblyResolver
    {
        public static void InstallResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        static Assembly OnAssemblyResolve(Object sender, ResolveEventArgs eventArgs)
        {
            AssemblyName assemblyName = new AssemblyName(eventArgs.Name);
            // Only the simple name is used, so the version, culture and key of the request are
            // ignored; a request for Telerik.Reporting maps to Telerik.Reporting.dll.
            string dllName = assemblyName.Name + ".dll";

            if ( dllName.StartsWith("Telerik.OpenAccess") || dllName.StartsWith("Telerik.Reporting.dll") || dllName.StartsWith("Telerik.Reporting.Cache.Database.dll"))
            {
                Type parentType = typeof(AssemblyResolver);
                Assembly assembly = parentType.Assembly;

                string resourceName = parentType.Namespace + ".Resources." + dllName;
                using (Stream dllStream = assembly.GetManifestResourceStream(resourceName))
                {
                    if (dllStream != null)
                    {
                        byte[] assemblyRawBytes = ReadBytes(dllStream);

                        return AppDomain.CurrentDomain.Load(assemblyRawBytes);
                    }
                }
            }

            // Returning null tells the runtime this handler cannot supply the assembly, both for
            // other names and when no matching resource exists.
            return null;
        }

        static byte[] ReadBytes(Stream stream)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                int read;
                byte[] buffer = new byte[1024];
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    memoryStream.Write(buffer, 0, read);
                }

                return memoryStream.ToArray();
            }
        }
    }
}
