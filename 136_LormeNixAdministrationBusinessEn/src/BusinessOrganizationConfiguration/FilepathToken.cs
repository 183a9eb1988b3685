namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// The supported tokens for Remote Designer file paths.
	/// </summary>
	public enum FilepathToken
	{
		/// <summary>
		/// StructureReference is last at 10; earlier tokens keep their numbers.
		/// </summary>
		BusinessID,
		BusinessName,
		CustomerID,
		CustomerName,
		FacilityID,
		FacilityName,
		Month,
		OrderTransactionReference,
		ProjectReference,
		Year,
        StructureReference
	}
}
