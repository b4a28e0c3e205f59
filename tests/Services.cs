namespace Tests
{
    using System;
    using System.Collections.Generic;

    /// <summary>A service provider that answers the services a test puts in it.</summary>
    internal class Services : Dictionary<Type, object>, IServiceProvider
    {
        public object GetService(Type serviceType)
        {
            object service;
            return this.TryGetValue(serviceType, out service) ? service : null;
        }
    }
}
