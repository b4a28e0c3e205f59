namespace Telerik.Reporting.Interfaces
{
    /// <summary>
    /// Defines the members for logging messages.
    /// </summary>
    public interface ILog
	{
		/// <summary>
		/// Logs a message.
		/// </summary>
		void Log(string message);

		/// <summary>
		/// Logs an error message.
		/// </summary>
		void LogError(string message);

		/// <summary>
		/// Logs a warning message.
		/// </summary>
		void LogWarning(string message);
	}
}
