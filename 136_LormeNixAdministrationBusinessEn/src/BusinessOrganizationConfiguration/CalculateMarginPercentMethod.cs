namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// CalculateMarginPercentMethodEnum
	/// </summary>
	public enum CalculateMarginPercentMethod
	{
		/// <summary>
		/// Selling Price
		/// </summary>
		SellingPrice,
		/// <summary>
		/// Gross Price
		/// </summary>
		GrossPrice,
		/// <summary>
		/// Cost Price
		/// </summary>
		Cost
	}
}
