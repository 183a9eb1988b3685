namespace LormeNix.Administration.BusinessEntities.Scheduling
{
	/// <summary>
	/// Refers to the trigger that caused a calendar to be flagged for analysis.
	/// </summary>
	public enum CalendarTriggerType
	{
		/// <summary>
		/// The available for scheduling property has been set to 'true' on calendar.
		/// </summary>
		AvailableForSchedulingTrigger = 0,
		/// <summary>
		/// The schedule property has been set on the tracking point (children) mapped to a calendar.
		/// </summary>
		ScheduleTrigger = 1,
		/// <summary>
		/// The completed property has been set on the tracking point (children) mapped to a calendar.
		/// </summary>
		CompletedTrigger = 2,
		/// <summary>
		/// The estimated trigger that the project management DACs (part 117) read, optional on a calendar; appended.
		/// </summary>
		Estimated = 3,
		SequenceId
	}
}
