namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Margin Threshold Inclusion
	/// </summary>
	public enum MarginThresholdPercentInclude
	{
		/// <summary>
		/// All items
		/// </summary>
		AllItem,
		/// <summary>
		/// All items without leftover
		/// </summary>
		AllItemWithoutLeftOver,
		/// <summary>
		/// Manufactured Items Only
		/// </summary>
		ManufacturedItemOnly
	}
}
