/*
 * Reports a parameter value that could not be assigned, naming the parameter and the extension
 * type's assembly-qualified name.
 */
using System;
using Telerik.Reporting.Interfaces.Attributes;

namespace Telerik.Reporting.Interfaces
{
    class ExtensionParameterException : Exception
    {
        const String message = "ExtensionParameter {0} on extension type {1} can not assign the specified value.";

        public ExtensionParameterException(ExtensionParameterAttribute parameter, Type extensionType, Exception innerException)
            : base(String.Format(message, parameter.Name, extensionType.AssemblyQualifiedName), innerException) { }

        /// <summary>
        /// Leaves InnerException null; the other constructor keeps the exception that caused the
        /// failure.
        /// </summary>
        public ExtensionParameterException(ExtensionParameterAttribute parameter, Type extensionType)
            : this(parameter, extensionType, null) { }
    }
}
