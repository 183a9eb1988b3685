namespace LormeNix.Administration.BusinessEntities.SecurityLogic
{
	/// <summary>
	/// Defines the major functional sections of the Remote Designer Admin.
	/// </summary>
	public enum AdministrationFunctionalArea
	{
		/// <summary>
		/// Separate from AdministrationPermission; these values start at zero, not 25.
		/// </summary>
		BusinessStructure,
		Personnel,
		Companies,
		Labor,
		RuleBook,
		SystemAdmin,
		OTStatuses,
		TrackingPoints,
		UserDefinedFields,
	}
}
