namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// ItemsForMarkupMarginInclusion
	/// </summary>
	public enum ItemsForMarkupMarginInclusion
	{
		/// <summary>
		/// None
		/// </summary>
		None,
		/// <summary>
		/// Markup
		/// </summary>
		Markup,
		/// <summary>
		/// Margin
		/// </summary>
		Margin,
		/// <summary>
		/// Both
		/// </summary>
		Both
	}
}
