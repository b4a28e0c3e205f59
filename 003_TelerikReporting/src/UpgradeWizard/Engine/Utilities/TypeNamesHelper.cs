/*
 * Splits type name strings in the assembly-qualified form, including generic names whose arguments
 * sit between "[[" and "]]" and are separated by "],[". It yields short names, assembly parts, the
 * generic declaration with its arguments removed, and the list of argument names. The resolver
 * uses these pieces to rebuild generic names from argument types that it has resolved itself.
 */
using System;
using System.Collections.Generic;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    internal class TypeNamesHelper
    {
        private const string TypeDelimiterStart = "[[";
        private const string TypeDelimiterEnd = "]]";
        private const string TypesDelimiter = "],[";
        private const string TypeNamesAssemblyDelimiter = ",";

        public static void GetShortAndQualifiedName(string typeName, out string shortName, out string assemblyQualifiedName)
        {
            shortName = null;
            assemblyQualifiedName = null;

            // Without a comma there is no assembly part, and both outputs stay null.
            int nameDelimiterIndex = typeName.IndexOf(TypeNamesAssemblyDelimiter);
            if (nameDelimiterIndex == -1)
            {
                return;
            }

            // A generic name is shortened before it is split, so an index into the full name does
            // not fit it: each part then looks for its own.
            if (IsGenericType(typeName))
            {
                nameDelimiterIndex = -1;
            }

            shortName = GetShortTypeName(typeName, nameDelimiterIndex);
            assemblyQualifiedName = GetAssemblyQualifiedName(typeName, nameDelimiterIndex);
        }

        /// <summary>
        /// For a generic name, the arguments are dropped first, then everything from "[[" onward.
        /// Example: "System.Collections.Generic.List`1[[System.Int32, mscorlib]], mscorlib" becomes
        /// "System.Collections.Generic.List`1". A non-generic name is cut at its first comma, or at
        /// the index the caller gave.
        /// </summary>
        public static string GetShortTypeName(string typeName, int typeNameDelimiterIndex = -1)
        {
            if (IsGenericType(typeName))
            {
                typeName = GetGenericTypeDeclaration(typeName);
                typeName = typeName.Remove(typeName.IndexOf(TypeDelimiterStart));
            }

            int delimiterIdx = typeNameDelimiterIndex;
            if (delimiterIdx == -1)
            {
                delimiterIdx = typeName.IndexOf(TypeNamesAssemblyDelimiter);
            }
            return (delimiterIdx > -1 ? typeName.Remove(delimiterIdx) : typeName).Trim();
        }

        /// <summary>
        /// Returns the trimmed text after the first comma, or an empty string when there is none.
        /// For the List example, the emptied declaration gives "mscorlib". A trailing "]]" is
        /// dropped, so a fragment such as "System.Int32, mscorlib]]" also gives "mscorlib".
        /// </summary>
        public static string GetAssemblyQualifiedName(string typeName, int typeNameDelimiterIndex = -1)
        {
            if (IsGenericType(typeName))
            {
                typeName = GetGenericTypeDeclaration(typeName);
            }

            if (typeNameDelimiterIndex == -1)
            {
                typeNameDelimiterIndex = typeName.IndexOf(TypeNamesAssemblyDelimiter);
            }

            if (typeNameDelimiterIndex == -1)
            {
                return string.Empty;
            }

            string assemblyQualifiedName = typeName.Substring(typeNameDelimiterIndex + TypeNamesAssemblyDelimiter.Length).Trim();
            if (!assemblyQualifiedName.EndsWith(TypeDelimiterEnd))
            {
                return assemblyQualifiedName;
            }

            return assemblyQualifiedName.Substring(0, assemblyQualifiedName.Length - TypeDelimiterEnd.Length);
        }

        public static bool IsGenericType(string typeName)
        {
            int delimiterStartIdx, delimiterEndIdx;
            return IsGenericType(typeName, out delimiterStartIdx, out delimiterEndIdx);
        }

        /// <summary>
        /// The name counts as generic only when "[[" is present and the first "]]" comes after it.
        /// </summary>
        private static bool IsGenericType(string typeName, out int delimiterStartIdx, out int delimiterEndIdx)
        {
            delimiterStartIdx = typeName.IndexOf(TypeDelimiterStart);
            delimiterEndIdx = typeName.IndexOf(TypeDelimiterEnd);

            return delimiterStartIdx > -1 && delimiterEndIdx > delimiterStartIdx;
        }

        /// <summary>
        /// Returns the text between the first "[[" and the last "]]", so nested brackets stay
        /// inside.
        /// </summary>
        private static string GetInnerTypeNamesString(string genericTypeName)
        {
            int delimiterStartIdx = genericTypeName.IndexOf(TypeDelimiterStart);
            int delimiterEndIdx = genericTypeName.LastIndexOf(TypeDelimiterEnd);

            return genericTypeName.Substring(delimiterStartIdx + TypeDelimiterStart.Length, delimiterEndIdx - delimiterStartIdx - TypeDelimiterStart.Length);
        }

        public static string GetGenericTypeDeclaration(string genericTypeName)
        {
            int delimiterStartIdx = genericTypeName.IndexOf(TypeDelimiterStart);
            int delimiterEndIdx = genericTypeName.LastIndexOf(TypeDelimiterEnd);
            // Removes everything between the outer brackets, leaving "[[]]" for the argument names
            // to be inserted into.
            return genericTypeName.Remove(delimiterStartIdx + TypeDelimiterStart.Length, delimiterEndIdx - delimiterStartIdx - TypeDelimiterStart.Length);
        }

        /// <summary>
        /// Inserts a name before the last "]]". If there is already an argument, a "],[" separator
        /// is added first. Example: "List`1[[]]" plus "A, X" gives "List`1[[A, X]]", and adding "B,
        /// Y" then gives "List`1[[A, X],[B, Y]]".
        /// </summary>
        public static string AddTypeNameToGenericTypeDeclaration(string genericTypeName, string innerTypeName)
        {
            int delimiterStartIdx = genericTypeName.IndexOf(TypeDelimiterStart);
            int delimiterEndIdx = genericTypeName.LastIndexOf(TypeDelimiterEnd);

            string result = genericTypeName;

            // there are already inner types
            if (delimiterStartIdx < delimiterEndIdx - TypeDelimiterEnd.Length)
            {
                result = result.Insert(delimiterEndIdx, TypesDelimiter);
                delimiterEndIdx += TypesDelimiter.Length;
            }

            return result.Insert(delimiterEndIdx, innerTypeName);
        }

        /// <summary>
        /// Same as GetTypeNames, minus the first item, which is the given name itself.
        /// </summary>
        public static IEnumerable<string> GetInnerTypeNames(string typeName, bool recurseInSubItems)
        {
            IEnumerable<string> typeNames = TypeNamesHelper.GetTypeNames(typeName, recurseInSubItems);
            foreach (var innerTypeName in System.Linq.Enumerable.Skip(typeNames, 1))
            {
                yield return innerTypeName;
            }
        }

        /// <summary>
        /// Yields the name, then its argument names in order. With recursion, each argument is
        /// followed depth-first by its own arguments.
        /// </summary>
        public static IEnumerable<string> GetTypeNames(string typeName, bool recurseInSubItems)
        {
            yield return typeName;
            if (IsGenericType(typeName))
            {
                string innerTypeNamesString = GetInnerTypeNamesString(typeName);
                string[] innerTypeNames = innerTypeNamesString.Split(new string[] { TypesDelimiter }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string innerTypeName in innerTypeNames)
                {
                    if (!recurseInSubItems)
                    {
                        yield return innerTypeName;
                        continue;
                    }

                    foreach (string typeNameRecursive in TypeNamesHelper.GetTypeNames(innerTypeName, recurseInSubItems))
                    {
                        yield return typeNameRecursive;
                    }
                }
            }

            yield break;
        }
    }
}
