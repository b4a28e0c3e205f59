/*
 * Declares keyed value lookup in Try-pattern form and relative path resolution.
 */
namespace Telerik.Reporting.Interfaces
{
    interface IDataProviderContext
	{
		bool TryGetValue(object key, out object value);
		string ResolveRelativePath(string relativePath);
	}
}
