/*
 * Reads a .svc file and rewrites the Service and Factory type names of each ServiceHost directive
 * through the version mapping. AnalyzeInternal creates serviceFile, which UpgradeInternal edits
 * and saves, so analysis has to run first.
 */
using System.Linq;
using Telerik.Reporting.UpgradeWizard.Engine.Utilities;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// A .svc file whose ServiceHost directives name types of product assemblies.
    /// </summary>
    internal class ServiceItem : UpgradeItem
    {
        private ServiceFile serviceFile;

        public ServiceItem(UpgradeContext context, IEnvDTEProjectItem projectItem)
            : base(context, Engine.FileType.Service, projectItem)
        {
        }

        protected override bool AnalyzeInternal()
        {
            this.serviceFile = new ServiceFile(this.FileName);
            // Both attributes of every directive are checked; a missing one becomes an empty
            // string, so the helper is never given null.
            return this.TakeProductVersion(this.serviceFile.ServiceHostDirectives
                .SelectMany(directive => new[] { directive.Service, directive.Factory })
                .Select(typeName => TypeNamesHelper.GetAssemblyQualifiedName(typeName ?? string.Empty)));
        }

        protected override void UpgradeInternal()
        {
            Vs.Common.Mapping mapping = this.GetMapping();
            // With no mapping, the directives are left alone and the file is not saved.
            if (mapping == null)
            {
                return;
            }
            foreach (ServiceHostDirective directive in this.serviceFile.ServiceHostDirectives)
            {
                directive.Service = this.UpgradeTypeName(directive.Service, mapping);
                directive.Factory = this.UpgradeTypeName(directive.Factory, mapping);
            }
            // A single save after every directive has been updated.
            this.serviceFile.Save();
        }
    }
}
