/*
 * Base for class attributes that write one setting onto an extension's info object through Apply.
 */
using System;
using System.Resources;

namespace Telerik.Reporting.Interfaces.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class ExtensionAttribute : Attribute
    {
        internal abstract void Apply(IExtensionInfo extInfo);
    }
}
