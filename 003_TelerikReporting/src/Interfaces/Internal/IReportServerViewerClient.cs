/*
 * Declares federated, local and anonymous login, logout, and access to a report engine client; it
 * is disposable.
 */
using System;

namespace Telerik.Reporting.Interfaces.Internal
{
    interface IReportServerViewerClient : IDisposable
    {
        bool LoginFederation(ref string username);

        bool LoginLocal(string username, string password);

        bool LoginAnonymously();

        IReportEngineClient GetReportEngineClient();

        void Logout();
    }
}
