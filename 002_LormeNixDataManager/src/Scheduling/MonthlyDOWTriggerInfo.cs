using Microsoft.Win32.TaskScheduler;
using System;
using System.Xml.Serialization;

namespace LormeNix.DataManager.Scheduling
{
	/// <summary>
	/// Information about a monthly day-of-week trigger type
	/// </summary>
	public class MonthlyDOWTriggerInfo : TriggerInfo
	{
		/// <summary>
		/// Gets the trigger type represented by this instance
		/// </summary>
		[XmlIgnore]
		public override ScheduleTriggerTypes TriggerType { get { return ScheduleTriggerTypes.MonthlyDOW; } }

		/// <summary>
		/// Gets a value indicating whether this instance supports two or more execute times per day
		/// </summary>
		[XmlIgnore]
		public override Boolean SupportsMultipleExecuteTimes { get { return false; } }

		/// <summary>
		/// Gets the week of the month on which the schedule should trigger
		/// </summary>
		public WhichWeek WeekOfTheMonth { get { return _weekOfTheMonth; } set { Set( ref _weekOfTheMonth, value ); } }

		/// <summary>
		/// Gets the day of the week on which the schedule should trigger (this may a combination of days)
		/// </summary>
		public DaysOfTheWeek DayOfTheWeek { get { return _dayOfTheWeek; } set { Set( ref _dayOfTheWeek, value ); } }

		#region Overridden Members
		/// <summary>
		/// Both flag values must match exactly, so a stored combination of days or weeks must equal
		/// the scheduler's combination.
		/// </summary>
		public override Boolean IsEquivalentTo( Trigger trigger )
		{
			MonthlyDOWTrigger mdt = trigger as MonthlyDOWTrigger;

			return mdt != null &&
					_weekOfTheMonth == mdt.WeeksOfMonth &&
					_dayOfTheWeek == mdt.DaysOfWeek &&
					base.IsEquivalentTo( trigger );
		}

		protected override Trigger DoCreateTrigger()
		{
			// Always runs in every month of the year.
			return new MonthlyDOWTrigger( _dayOfTheWeek, MonthsOfTheYear.AllMonths, _weekOfTheMonth );
		}
		#endregion
		#region Private Members

		/// <summary>
		/// Defaults to the first Sunday of each month.
		/// </summary>
		private WhichWeek _weekOfTheMonth = WhichWeek.FirstWeek;
		private DaysOfTheWeek _dayOfTheWeek = DaysOfTheWeek.Sunday;
		#endregion
	}
}
