/*
 * Resolves UI strings by first asking LocalizationContext for a translated value from a named resx
 * file, then falling back to a compiled ResourceManager in a given assembly. PropertyUtils and the
 * PropertyDescriptorCollection extension turn a lambda such as () => obj.Name into the member name
 * "Name". This lets property descriptors be looked up without string literals. A lambda whose body
 * is not a member access yields an empty name.
 */
using System;
using System.Resources;
using System.Text;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Telerik.Reporting.Interfaces
{
	internal class StringsResolver
	{
		private readonly string resxFileName;
		private readonly ResourceManager defaultStringsResourceManager;
				
		public StringsResolver(string resxFileName, string defaultStringsResxName, Type defaultStringsRelativeType)
		{
			this.resxFileName = resxFileName;
			this.defaultStringsResourceManager = new ResourceManager(defaultStringsResxName, defaultStringsRelativeType.Assembly);
		}

		public string GetString(string key)
		{
			var localized = LocalizationContext.Instance.GetString(this.resxFileName, key);
			
			return localized ?? this.defaultStringsResourceManager.GetString(key);
		}
	}

	internal static class PropertyUtils
	{
		public static string ExtractPropertyName(Expression<Func<object>> exp)
		{				
			string propName = string.Empty;

			LambdaExpression lambda = exp as LambdaExpression;
			if (lambda != null)
			{
				MemberExpression memberExpression = lambda.Body as MemberExpression;

				if (memberExpression == null)
				{
					// A value-type member in a Func<object> lambda is wrapped in a boxing Convert
					// node, so the member access is the operand of that unary node.
					UnaryExpression unaryExpression = lambda.Body as UnaryExpression;
					if (unaryExpression != null)
					{
						memberExpression = unaryExpression.Operand as MemberExpression;
					}
				}

				if (memberExpression != null)
				{
					propName = memberExpression.Member.Name;
				}
			}

			return propName;
		}
	}

	internal static class PropertyDescriptorCollectionExtensions
	{
		public static PropertyDescriptor GetItem(this PropertyDescriptorCollection properties, Expression<Func<object>> exp)
		{
			string propertyName = PropertyUtils.ExtractPropertyName(exp);
			
			return properties[propertyName];	
		}
	}
}
