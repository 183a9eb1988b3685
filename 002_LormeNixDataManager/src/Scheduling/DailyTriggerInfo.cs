using Microsoft.Win32.TaskScheduler;
using System;
using System.Xml.Serialization;

namespace LormeNix.DataManager.Scheduling
{
	/// <summary>
	/// Information about a daily scheduled task trigger
	/// </summary>
	public class DailyTriggerInfo : TriggerInfo
	{
		/// <summary>
		/// Gets the type of trigger represented by this instance
		/// </summary>
		[XmlIgnore]
		public override ScheduleTriggerTypes TriggerType { get { return ScheduleTriggerTypes.Daily; } }

		/// <summary>
		/// Gets a value indicating whether this instance supports two or more execute times per day
		/// </summary>
		[XmlIgnore]
		public override bool SupportsMultipleExecuteTimes { get { return true; } }

		/// <summary>
		/// Gets or sets the daily interval implemented by this instance (I.E. the number of days
		/// between task executions)
		/// </summary>
		public Int16 DailyInterval { get { return _dailyInterval; } set { Set( ref _dailyInterval, value ); } }

		#region Overridden Members

		/// <summary>
		/// Matches only a daily trigger with the same day interval and the same shared settings
		/// checked by the base.
		/// </summary>
		public override Boolean IsEquivalentTo( Trigger trigger )
		{
			DailyTrigger dt = trigger as DailyTrigger;
			return dt != null &&
					_dailyInterval == dt.DaysInterval &&
					base.IsEquivalentTo( trigger );
		}

		protected override Trigger DoCreateTrigger()
		{
			return new DailyTrigger( _dailyInterval );
		}
		#endregion
		#region Private Members

		/// <summary>
		/// Defaults to running every day.
		/// </summary>
		private Int16 _dailyInterval = 1;
		#endregion
	}
}
