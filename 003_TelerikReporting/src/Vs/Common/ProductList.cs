using System;
using System.Collections.Generic;
using System.Linq;

namespace Telerik.Reporting.Vs.Common
{
    /// <summary>
    /// The known products, from the embedded product list, ordered by version; each product's
    /// mapping leads from the product before it.
    /// </summary>
    internal class ProductList : List<Product>
    {
        public ProductList()
        {
            new ProductListBuilder().Fill(this);
            this.Sort((left, right) => left.Version.CompareTo(right.Version));
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Mapping.OldProduct = i > 0 ? this[i - 1] : null;
                this[i].Mapping.NewProduct = this[i];
            }
        }

        /// <summary>Null when no product has the version.</summary>
        public Product GetProduct(string version)
        {
            Version wanted = new Version(version);
            return this.FirstOrDefault(p => p.Version == wanted);
        }
    }
}
