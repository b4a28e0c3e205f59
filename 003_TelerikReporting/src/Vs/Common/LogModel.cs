/*
 * Carries a log summary, its details and an error flag as plain fields.
 */
namespace Telerik.Reporting.Vs.Common
{
	class LogModel
	{
		public string Summary;
		public string Details;
		public bool HasErrors;
		
	}
}
