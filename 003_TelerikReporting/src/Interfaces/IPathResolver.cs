/*
 * Declares base and data directories plus conversion of paths to and from relative form.
 */
namespace Telerik.Reporting.Interfaces
{
    interface IPathResolver
	{
		string GetBaseDirectory();

		string GetDataDirectory();

        string ResolveRelativePath(string relativePath);

		string MakeRelativePath(string path);
	}
}
