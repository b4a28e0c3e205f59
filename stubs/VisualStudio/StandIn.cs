// Part of the Visual Studio stand-in (Visual Studio itself can't run here): an object that
// implements a Visual Studio interface with only the members it is given; any other member throws.
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>Members by their compiled names, e.g. "get_Name", "Item", "add_DocumentSaved".</summary>
    public class Members : Dictionary<string, Func<object[], object>>
    {
    }

    public class StandIn : DispatchProxy
    {
        private Members members;

        public static T Create<T>(Members members)
        {
            T instance = Create<T, StandIn>();
            ((StandIn)(object)instance).members = members;
            return instance;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Func<object[], object> member;
            if (this.members.TryGetValue(method.Name, out member))
            {
                return member(args);
            }
            throw new NotImplementedException(method.DeclaringType.Name + "." + method.Name + " is not offered by the Visual Studio stand-in.");
        }
    }
}
