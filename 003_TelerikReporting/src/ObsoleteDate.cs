/*
 * Attribute that records a date on any program element. The date comes either from a string parsed
 * with the invariant culture or from year, month and day numbers. An unparsable string leaves Date
 * as DateTime.MinValue.
 */
namespace Telerik.Reporting
{
	using System;
	using System.Globalization;

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	internal class ObsoleteDate : Attribute
	{
		private readonly DateTime date;
		public DateTime Date
		{
			get
			{
				return this.date;
			}
		}

		public ObsoleteDate(string date)
		{
			DateTime value;
			if (DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
			{
				this.date = value;
			}
		}

		public ObsoleteDate(int year, int month, int day)
		{
			this.date = new DateTime(year, month, day);
		}
	}	
}
