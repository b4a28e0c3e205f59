/*
 * Searches only the top level of a code element collection: one helper finds the first class with
 * a given base type, the other the first function with a given name. Neither looks into nested
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EnvDTE;
using EnvDTE80;

namespace Telerik.Reporting.Vs.Common
{
    internal static class CodeElementsExtensions
    {
        /// <summary>
        /// Returns the first class, in collection order, that lists a base whose full name matches
        /// exactly, case-sensitively; returns null when there is none. Only elements implementing
        /// CodeClass2 are looked at.
        /// </summary>
        public static CodeClass GetFirstInheritor(this CodeElements elements, ITracer tracer, string baseFullName)
        {
            IEnumerable<CodeClass2> codeElements = elements.OfType<CodeClass2>();
            foreach (CodeClass codeClass in codeElements)
            {
                foreach (CodeElement baseElement in codeClass.Bases)
                {
                    if (String.Compare(baseElement.FullName, baseFullName) == 0)
                    {
                        return codeClass;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Matches names case-insensitively with the invariant culture, so "render" finds "Render";
        /// returns null when no CodeFunction2 element matches.
        /// </summary>
        public static CodeFunction GetMethod(this CodeElements elements, ITracer tracer, string functionName)
        {
            IEnumerable<CodeFunction2> codeElements = elements.OfType<CodeFunction2>();
            foreach (CodeFunction codeFunction in codeElements)
            {
                if (codeFunction.Name.Equals(functionName, StringComparison.InvariantCultureIgnoreCase))
                    return codeFunction;
            }

            return null;
        }
    }
}
