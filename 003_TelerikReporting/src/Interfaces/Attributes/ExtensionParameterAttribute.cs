/*
 * Declares a named, typed parameter of an extension class together with its default value, and
 * fills the extension info's DefaultValues from those declarations. Apply stores the converted
 * default under the parameter name. ApplyValues scans every parameter attribute on the extension
 * type and overwrites entries with values parsed from a string dictionary. Both paths convert
 * through ConvertValueToType and wrap failures in ExtensionParameterException. Because both write
 * by the same key, whichever runs later wins.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;

namespace Telerik.Reporting.Interfaces.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ExtensionParameterAttribute : ExtensionAttribute
    {
        private readonly string name;
        private readonly Type paramType;
        private readonly object defaultValue;
        /// <summary>
        /// Holds the cached result of DefaultValue's conversion. A conversion that yields null is
        /// not cached and runs again on the next read.
        /// </summary>
        private object defaultValueConverted;

        public ExtensionParameterAttribute(string name, Type paramType, object defaultValue)
        {
            this.name = name;
            this.paramType = paramType;
            this.defaultValue = defaultValue;
        }

        public string Name
        {
            get { return name; }
        }

        public Type ParamType
        {
            get { return paramType; }
        }

        public object DefaultValue
        {
            get
            {
                // Example: with paramType int and default "5", a string is not assignable to int,
                // so the int TypeConverter turns it into 5, and later reads return the cached 5.
                if (null == defaultValueConverted && null != defaultValue)
                {
                    defaultValueConverted = ConvertValueToType(defaultValue, paramType);
                }
                return defaultValueConverted;
            }
        }

        internal override void Apply(IExtensionInfo extInfo)
        {
            try
            {
                // A null default writes nothing, so the key stays absent instead of holding null.
                if (DefaultValue != null) extInfo.DefaultValues[Name] = DefaultValue;
            }
            catch (Exception ex)
            {
                throw new ExtensionParameterException(this, extInfo.ExtensionType, ex);
            }
        }

        /// <summary>
        /// Returns null, meaning no override, when the dictionary is null, lacks the name or holds
        /// an empty string. Only actual text is converted.
        /// </summary>
        private object GetValue(Dictionary<string, string> configValues)
        {
            if (null != configValues
                && configValues.ContainsKey(Name)
                && false == string.IsNullOrEmpty(configValues[Name]))
            {
                return ConvertValueToType(configValues[Name], paramType);
            }
            return null;
        }

        /// <summary>
        /// Checks run in order: an already assignable value is returned as is, then the target's
        /// TypeConverter is tried, and anything else throws. Null is refused for value types and
        /// passed through for reference types.
        /// </summary>
        private static object ConvertValueToType(object value, Type targetType)
        {
            if (value == null)
            {
                if (targetType.IsValueType)
                {
                    throw new Exception(string.Format("Cannot assign null (Nothing) value to a value type: '{0}'.", targetType.Name));
                }
                return null;
            }
            Type type = value.GetType();
            if (targetType.IsAssignableFrom(type))
            {
                return value;
            }
            TypeConverter converter = TypeDescriptor.GetConverter(targetType);
            if (converter != null && converter.CanConvertFrom(type))
            {
                return converter.ConvertFrom(value);
            }
            throw new Exception(string.Format("Cannot convert type '{0}' to type '{1}'.", type.Name, targetType.Name));
        }

        internal static void ApplyValues(IExtensionInfo extInfo, Dictionary<string, string> values)
        {
            if (0 == values.Count)
            {
                return;
            }

            // GetCustomAttributes(true) also returns attributes declared on base classes, so a
            // derived extension picks up its base's parameters.
            foreach (Object attribute in extInfo.ExtensionType
                                                .GetCustomAttributes(true))
            {
                var parameterAttribute = attribute as ExtensionParameterAttribute;
                if(null != parameterAttribute)
                {
                    Object value = null;
                    try
                    {
                        value = parameterAttribute.GetValue(values);
                    }
                    catch (Exception exc)
                    {
                        throw new ExtensionParameterException(parameterAttribute, extInfo.ExtensionType, exc);
                    }
                    if (null != value)
                    {
                        extInfo.DefaultValues[parameterAttribute.Name] = value;
                    }
                }
            }
        }
    }
}
