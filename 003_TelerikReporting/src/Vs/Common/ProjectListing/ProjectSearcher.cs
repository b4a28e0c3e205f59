/*
 * Picks, from the projects it is given, those whose references name an assembly of any product
 * that ProductList knows, and wraps each match as a ReportingProjectWrap.
 */
namespace Telerik.Reporting.Vs.Common.ProjectListing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Finds the projects that reference an assembly of any known product version.
    /// </summary>
    internal class ProjectSearcher
    {
        private readonly IEnumerable<EnvDTE.Project> projects;

        public ProjectSearcher(IEnumerable<EnvDTE.Project> projects)
        {
            this.projects = projects;
        }

        public IEnumerable<IReportingProjectWrap> GetTelerikReportingEnabledProjects(IServiceProvider serviceProvider)
        {
            // Built when enumeration starts, because the method is an iterator; Distinct drops
            // names that several products list.
            List<string> assemblyNames = new ProductList().SelectMany(product => product.Assemblies).Select(name => name.Name).Distinct().ToList();
            foreach (EnvDTE.Project project in this.projects)
            {
                var dteProject = new DTEProject(serviceProvider, project);
                DTEReferences references = dteProject.References;
                // Projects without a reference collection are skipped. Results are yielded lazily,
                // so every new enumeration repeats the whole search.
                if (references != null && assemblyNames.Any(references.Contains))
                {
                    yield return new ReportingProjectWrap(dteProject);
                }
            }
        }
    }
}
