using Microsoft.Win32.TaskScheduler;
using System;
using System.Xml.Serialization;

namespace LormeNix.DataManager.Scheduling
{
	/// <summary>
	/// Information about a monthly scheduled task trigger
	/// </summary>
	public class MonthlyTriggerInfo : TriggerInfo
	{
		/// <summary>
		/// Gets the type of trigger represented by this instance
		/// </summary>
		[XmlIgnore]
		public override ScheduleTriggerTypes TriggerType { get { return ScheduleTriggerTypes.Monthly; } }

		/// <summary>
		/// Gets a value indicating whether this instance supports two or more execute times per day
		/// </summary>
		[XmlIgnore]
		public override bool SupportsMultipleExecuteTimes { get { return false; } }

		/// <summary>
		/// Gets the day of the month on which the schedule should be triggered (not applicable if <see cref="RunOnLastDay"/> is true)
		/// </summary>
		public Int32 DayOfMonth
		{
			get
			{
				return _dayOfMonth;
			}
			set
			{
				// Choosing a specific day turns off last-day mode.
				Set( ref _dayOfMonth, value );
				RunOnLastDay = false;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the schedule should run on the last day of the month
		/// </summary>
		public Boolean RunOnLastDay
		{
			get
			{
				return _runOnLastDay;
			}
			set
			{
				// Last-day mode resets DayOfMonth to 1 without clearing RunOnLastDay again, which
				// setting it through the property would do.
				if( Set( ref _runOnLastDay, value ) && value )
					Set( ref _dayOfMonth, 1, "DayOfMonth" );
			}
		}
		#region Overridden Members

		public override bool IsEquivalentTo( Trigger trigger )
		{
			MonthlyTrigger mt = trigger as MonthlyTrigger;
			Boolean equals = false;
			// A last-day trigger must list no days; otherwise last-day mode must be off and exactly
			// one day equal to DayOfMonth must be listed.
			if( mt != null )
				equals = mt.RunOnLastDayOfMonth ? _runOnLastDay && mt.DaysOfMonth.Length == 0
												: !_runOnLastDay && mt.DaysOfMonth.Length == 1 && mt.DaysOfMonth[ 0 ] == _dayOfMonth;
			if( equals )
				equals = base.IsEquivalentTo( trigger );
			return equals;
		}

		protected override Trigger DoCreateTrigger()
		{
			MonthlyTrigger mt = new MonthlyTrigger( _dayOfMonth, MonthsOfTheYear.AllMonths );
			mt.RunOnLastDayOfMonth = _runOnLastDay;
			// Last-day mode clears the day list so the trigger fires only on the last day and not
			// also on DayOfMonth.
			if( _runOnLastDay )
				mt.DaysOfMonth = new Int32[ 0 ];
			return mt;
		}
		#endregion
		#region Private Members

		private Int32 _dayOfMonth = 1;
		private Boolean _runOnLastDay;
		#endregion
	}
}
