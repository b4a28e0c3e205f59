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
        /// Returns the first class in this collection only, not nested ones, whose direct base full
        /// name matches with case; tracer is unused.
        /// </summary>
        public static CodeClass GetFirstInheritor(this CodeElements elements, ITracer tracer, string baseFullName)
        {
            IEnumerable<CodeClass2> codeElements = elements.OfType<CodeClass2>();
            foreach (CodeClass cl in codeElements)
            {
                foreach (CodeElement bc in cl.Bases)
                {
                    if (String.Compare(bc.FullName, baseFullName) == 0)
                    {
                        return cl;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The method name is compared ignoring case, so the first of several overloads wins.
        /// </summary>
        public static CodeFunction GetMethod(this CodeElements elements, ITracer tracer, string functionName)
        {
            IEnumerable<CodeFunction2> codeElements = elements.OfType<CodeFunction2>();
            foreach (CodeFunction cf in codeElements)
            {
                if (cf.Name.Equals(functionName, StringComparison.InvariantCultureIgnoreCase))
                    return cf;
            }

            return null;
        }
    }
}
