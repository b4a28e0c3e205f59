namespace Telerik.Reporting.VsX.Tracking.Helpers
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Telerik.Reporting.Vs.Common;

    /// <summary>
    /// Finds the product components that a project uses by their files: a component is used when
    /// a file in the given file's folder, or below it, matches one of the component's items.
    /// </summary>
    internal class WebProjectComponentSearcher
    {
        public IEnumerable<Component> GetComponents(FileInfo projectFile)
        {
            List<string> files = projectFile.Directory.Exists
                ? projectFile.Directory.GetFiles("*", SearchOption.AllDirectories).Select(file => file.Name).ToList()
                : new List<string>();
            return new ProductList()
                .SelectMany(product => product.Components)
                .Where(component => component.Items.Any(item => files.Any(item.MatchesFileName)))
                .GroupBy(component => component.Id)
                .Select(versions => versions.Last())
                .ToList();
        }
    }
}
