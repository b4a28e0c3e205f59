namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    /// <summary>Encapsulates specific behavior and available options for an option in the form.</summary>
    interface IHandler
    {
        /// <summary>
        /// Label shown in the handler list.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Bound as the combo box ValueMember, and implementations return themselves.
        /// </summary>
        IHandler Value { get; }

        /// <summary>Gets the available backends for this handler.</summary>
        BackendCollection AvailableBackends { get; }

        /// <summary>Configures storage given the backend and connection string.</summary>
        void Configure(string backendName, string connectionString);
        
        /// <summary>
        /// Deletes stored data from the database given by the backend and connection string.
        /// </summary>
        void ClearData(string backendName, string connectionString);
    }
}
