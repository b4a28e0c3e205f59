/*
 * Handles the reporting engine and viewer cache. It turns the chosen backend and connection string
 * into a ContextProvider, then either creates the cache schema or removes every stored session
 * state.
 */
using Telerik.Reporting.Cache.Database;

namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    internal class CacheHandler : IHandler
    {
        public string Text
        {
            get { return "Configure engine / viewers cache database"; }
        }

        public IHandler Value
        {
            // Returning itself lets the form's handler combo box, whose ValueMember is Value, hand
            // this object straight to the model's SelectedHandler.
            get { return this; }
        }

        public BackendCollection AvailableBackends
        {
            get { return BackendProvider.GetBackends(); }
        }

        public void Configure(string backendName, string connectionString)
        {
            var provider = new ContextProvider(backendName, connectionString);

            using (var session = provider.CreateSessionContext())
            {
                session.CreateSchema();
            }
        }

        public void ClearData(string backendName, string connectionString)
        {
            var provider = new ContextProvider(backendName, connectionString);

            using (var context = provider.CreateSessionContext())
            {
                foreach (var sessionState in context.SessionStates)
                {
                    context.RemoveState(sessionState);
                }
                // SaveChanges is called once, after every state has been passed to RemoveState.
                context.SaveChanges();
            }
        }
    }
}
