using System.Collections.Generic;

namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    /// <summary>
    /// Wrapper class used to make sure that Binding will refresh when a new collection is assigned
    /// Otherwise, in this scenario there will be an attempt to access the collection from a different thread.
    /// </summary>
    internal class BackendCollection : List<BackendInfo>
    {
        /// <summary>
        /// Adds no members of its own, and each request for backends builds a new instance.
        /// </summary>
        public BackendCollection() : base()
        {
        }
    }
}
