namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// The different owner types for the manage numbering systems object.
	/// </summary>
	public enum ManageNumberingSystemOwnerType
	{
		/// <summary>
		/// Customer is 1 here but 3 in CyclingFrequencyOwner.
		/// </summary>
		NumberingSystem,
		Customer,
		SalePerson
	}
}
