using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Reporting.Vs.Common;

namespace Telerik.Reporting.UpgradeWizard.Engine
{
    /// <summary>
    /// The state that the wizard's pages share, and the services they register for the engine;
    /// a service that is not registered here is asked of the parent provider.
    /// </summary>
    internal class UpgradeContext : IServiceProvider
    {
        private readonly IServiceProvider parent;
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public UpgradeContext(IServiceProvider parent)
        {
            this.parent = parent;
        }

        /// <summary>The version to upgrade to.</summary>
        public Version Version { get; set; }

        public SolutionItem Solution { get; set; }

        public ProductListEx Products { get; set; }

        public Product SelectedProduct { get; set; }

        public string LogFileName { get; set; }

        /// <summary>Empty when no backup is made.</summary>
        public string BackupPath { get; set; }

        public bool ShowLogFile { get; set; }

        public object GetService(Type serviceType)
        {
            lock (this.services)
            {
                object service;
                if (this.services.TryGetValue(serviceType, out service))
                {
                    return service;
                }
            }
            // Mono gives every interface without a Guid attribute the same GUID, so a Visual Studio
            // service provider can answer another service; only a service of the type asked for is
            // handed on.
            object parentService = this.parent == null ? null : this.parent.GetService(serviceType);
            return serviceType.IsInstanceOfType(parentService) ? parentService : null;
        }

        public void AddService(Type serviceType, object service)
        {
            lock (this.services)
            {
                this.services[serviceType] = service;
            }
        }

        public void RemoveService(Type serviceType)
        {
            lock (this.services)
            {
                this.services.Remove(serviceType);
            }
        }

        /// <summary>
        /// The same item of the same component in each product version.
        /// </summary>
        public IEnumerable<Item> GetItemHistory(Item item)
        {
            return this.Products
                .SelectMany(product => product.Components)
                .Where(component => component.Id == item.Component.Id)
                .SelectMany(component => component.Items)
                .Where(historyItem => historyItem.Id == item.Id)
                .ToList();
        }
    }
}
