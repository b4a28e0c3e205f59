/*
 * Flattens a solution's project tree into a list and hands it to a single ProjectSearcher.
 * GetProjects visits each top-level project. AddProject keeps every project that is not a solution
 * folder. For a solution folder it recurses into the subprojects of the folder's items, so nested
 * folders are walked to any depth and the folders themselves are left out of the list.
 */
namespace Telerik.Reporting.Vs.Common.Helpers
{
    using System.Collections.Generic;
    using Telerik.Reporting.Vs.Common.ProjectListing;

    /// <summary>
    /// Creates the searchers over the projects of a solution, those in solution folders too.
    /// </summary>
    internal static class ReportingProjectSearchersFactory
    {
        /// <summary>
        /// Kind GUID that marks a solution folder; the != comparison is ordinal and case-sensitive,
        /// so only this exact spelling counts as a folder.
        /// </summary>
        private const string SolutionFolderKind = "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}";

        public static ProjectSearcher[] Create(EnvDTE.Solution solution)
        {
            return new[] { new ProjectSearcher(GetProjects(solution)) };
        }

        /// <summary>The solution's projects, with solution folders walked through.</summary>
        public static List<EnvDTE.Project> GetProjects(EnvDTE.Solution solution)
        {
            var projects = new List<EnvDTE.Project>();
            foreach (EnvDTE.Project project in solution.Projects)
            {
                AddProject(project, projects);
            }
            return projects;
        }

        private static void AddProject(EnvDTE.Project project, List<EnvDTE.Project> projects)
        {
            if (project.Kind != SolutionFolderKind)
            {
                projects.Add(project);
                return;
            }
            foreach (EnvDTE.ProjectItem item in project.ProjectItems)
            {
                if (item.SubProject != null)
                {
                    AddProject(item.SubProject, projects);
                }
            }
        }
    }
}
