/*
 * Abstracts project references over two Visual Studio project models. Create picks the
 * implementation from the project's automation object: a VSLangProj.VSProject gets
 * ProjectReferences, a VsWebSite.VSWebSite gets WebSiteReferences, and any other object gets null.
 * Both variants look up references by simple assembly name. They add new ones from the assembly's
 * CodeBase when it is set, and otherwise from its full name.
 */
using EnvDTE;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace Telerik.Reporting.Vs.Common
{
    abstract class DTEReferences
    {
        public abstract bool Contains(AssemblyName assemblyName);

        public abstract bool Contains(string assemblyName);

        /// <summary>
        /// Only ProjectReferences applies copyLocal; WebSiteReferences does not use it.
        /// </summary>
        public abstract void Add(AssemblyName assemblyName, bool copyLocal = false);

        #region Factory

        public static DTEReferences Create(Project project)
        {
            if (project.Object is VSLangProj.VSProject)
                return new ProjectReferences((VSLangProj.VSProject)project.Object);

            if (project.Object is VsWebSite.VSWebSite)
                return new WebSiteReferences((VsWebSite.VSWebSite)project.Object);
            
            // Callers such as DTEProject.References receive null for other project kinds.
            return null;
        }

        #endregion

        class ProjectReferences : DTEReferences
        {
            #region Fields

            private readonly VSLangProj.VSProject project;
            #endregion

            #region Constructors

            public ProjectReferences(VSLangProj.VSProject project)
            {
                this.project = project;
            }
            #endregion

            #region Public override methods

            [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="AddFromGAC"), SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="AddFromFile")]
            public override bool Contains(string assemblyName)
            {
                if (project.References == null)
                    return false;
                // Exact, case-sensitive comparison against each reference's Name; a null
                // References collection counts as empty.
                foreach (VSLangProj.Reference reference in project.References)
                {
                    if (reference.Name == assemblyName)
                        return true;
                }
                return false;
            }

            public override bool Contains(AssemblyName assemblyName)
            {
                // Only the simple name is compared, so a reference to another version or culture
                // of the same assembly counts as present.
                return Contains(assemblyName.Name);
            }

            public override void Add(AssemblyName assemblyName, bool copyLocal = false)
            {
                if (project.References == null)
                    return;

                // A CodeBase location is preferred, and the full display name is used only when no
                // CodeBase is set. Nothing is added when both are empty.
                if (!string.IsNullOrEmpty(assemblyName.CodeBase))
                {
                    VSLangProj.Reference reference = project.References.Add(assemblyName.CodeBase);
                    SetCopyLocal(reference, copyLocal);
                }
                else if (!string.IsNullOrEmpty(assemblyName.FullName))
                {
                    VSLangProj.Reference reference = project.References.Add(assemblyName.FullName);
                    SetCopyLocal(reference, copyLocal);
                }
            }

            private static void SetCopyLocal(VSLangProj.Reference reference, bool copyLocal)
            {
                // Guards against a null reference returned by Add before setting CopyLocal.
                if(reference != null)
                {
                    reference.CopyLocal = copyLocal;
                }
            }
            #endregion
        }

        class WebSiteReferences : DTEReferences
        {
            #region Fields

            private readonly VsWebSite.VSWebSite webSite;
            #endregion

            #region Constructors

            public WebSiteReferences(VsWebSite.VSWebSite webSite)
            {
                this.webSite = webSite;
            }
            #endregion

            #region Public override methods

            [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="AddFromGAC"), SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId="AddFromFile")]
            public override bool Contains(string assemblyName)
            {
                if (webSite.References == null)
                    return false;

                foreach (VsWebSite.AssemblyReference reference in webSite.References)
                {
                    if (reference.Name == assemblyName)
                        return true;
                }
                return false;
            }

            public override bool Contains(AssemblyName assemblyName)
            {
                return Contains(assemblyName.Name);
            }

            public override void Add(AssemblyName assemblyName, bool copyLocal = false)
            {
                if (webSite.References == null)
                    return;

                // A file location goes through AddFromFile and a display name through AddFromGAC;
                // no copy-local setting is made here.
                if (!string.IsNullOrEmpty(assemblyName.CodeBase))
                {
                    webSite.References.AddFromFile(assemblyName.CodeBase);
                }
                else if (!string.IsNullOrEmpty(assemblyName.FullName))
                {
                    webSite.References.AddFromGAC(assemblyName.FullName);
                }
            }
            #endregion
        }
    }
}
