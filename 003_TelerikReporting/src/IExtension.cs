using System;
using System.Collections;

namespace Telerik.Reporting
{
    /// <summary>
    /// Defines functionality for implementing report extensions (renderer, 
    /// preview, export, import, etc.).
    /// </summary>
    public interface IExtension : IDisposable
    {
        /// <summary>
        /// Initializes the instance of the class implementing <see cref="IExtension" />.
        /// </summary>
        /// <param name="deviceInfo">
        /// The hashtable will be filled with report's extension specific 
        /// context information. Currently this hashtable is not used
        /// and should be an empty one.
        /// </param>
        void Initialize(Hashtable deviceInfo);
    }
}
