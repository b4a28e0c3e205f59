/*
 * A list of ServiceHost directives.
 */
using System.Collections.Generic;

namespace Telerik.Reporting.UpgradeWizard.Engine.Utilities
{
    internal class ServiceHostDirectives : List<ServiceHostDirective>
    {
        public ServiceHostDirectives()
        {
        }

        /// <summary>
        /// Adds copies of the given directives, so later changes to the copies never reach the
        /// source items.
        /// </summary>
        public ServiceHostDirectives(IEnumerable<ServiceHostDirective> serviceHostDirectives)
        {
            foreach (var serviceHostDirective in serviceHostDirectives)
            {
                this.Add(new ServiceHostDirective(serviceHostDirective));
            }
        }
    }
}
