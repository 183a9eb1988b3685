namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// The type of event.
	/// </summary>
	public enum EventType
	{
		/// <summary>
		/// ClearValues is zero, so an unset EventType reads as ClearValues.
		/// </summary>
		ClearValues,
		Report,
	}
}
