namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// TriggerType
	/// </summary>
	public enum TriggerType
	{
		/// <summary>
		/// To queue events in response to data being edited in the admin
		/// </summary>
		Trigger,
		/// <summary>
		/// To queue events on a scheduled basis, at the top of each hour
		/// </summary>
		ScheduledEvent
	}
}
