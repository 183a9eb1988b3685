namespace LormeNix.Administration.BusinessEntities.Scheduling
{
	/// <summary>
	/// The starting point for Auto Schedule.
	/// </summary>
	public enum AutoScheduleStartingPoint
	{
		/// <summary>
		/// Today is zero, so an unset starting point means Today.
		/// </summary>
		Today,
		Calendar
	}
}
