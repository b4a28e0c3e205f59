/*
 * Plain data holder for an assembly's name, numeric version parts and public key token.
 */
using System;

namespace Telerik.Reporting.Vs.Common
{
    class AssemblyIdentifier
    {
        public string Name { get; set; }
        public int[] Version { get; set; }
        public string PublicKeyToken { get; set; }
    }
}
