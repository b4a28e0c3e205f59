namespace Telerik.Reporting.Tools.DatabaseCacheConfigurator
{
    /// <summary>Simple type encapsulating a display name and a backend name.</summary>
    internal class BackendInfo
    {
        /// <summary>
        /// Name is the backend key passed to handlers, and Text is the label shown in the list.
        /// </summary>
        public string Name { get; private set; }

        public string Text { get; private set; }

        public BackendInfo(string name, string text)
        {
            Name = name;
            Text = text;
        }
    }
}
