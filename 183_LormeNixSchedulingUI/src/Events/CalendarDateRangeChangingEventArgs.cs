using System;

namespace LormeNix.Scheduling.UI.Events
{
	/// <summary>
	/// Event args for the CalendarDateRangeChangingEvent	
	/// </summary>
	public class CalendarDateRangeChangingEventArgs : EventArgs
	{
		private readonly DateTime _baseStartDate;

		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarDateRangeChangingEventArgs" /> class.
		/// </summary>
		/// <param name="baseStartDate">The base start date.</param>
		public CalendarDateRangeChangingEventArgs(DateTime baseStartDate)
		{
			_baseStartDate = baseStartDate;
		}

		/// <summary>
		/// Gets the base start date.
		/// </summary>
		/// <value>The base start date.</value>
		public DateTime BaseStartDate
		{
			get
			{
				return _baseStartDate;
			}
		}
	}
}
