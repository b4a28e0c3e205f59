/*
 * Describes one component of a product: its id, description, the items filled in from XML and the
 * validation groups, with a reference back to the product passed to the constructor.
 */
using System.Collections.Generic;

namespace Telerik.Reporting.Vs.Common
{
    internal class Component
    {
        public readonly Product Product;
        public readonly ValidationRules ValidationRules;
        public readonly List<Item> Items;
        public string Id;
        public string Description;

        public Component(Product product)
        {
            this.ValidationRules = new ValidationRules();
            this.Items = new List<Item>();
            this.Product = product;
        }
    }
}
