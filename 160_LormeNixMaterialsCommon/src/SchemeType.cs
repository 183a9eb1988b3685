namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of known pricing schemes.</summary>

	public enum SchemeType
	{
		/// <summary>
		/// Positional values 0 to 4 with no None member, so the default is LengthWastage.
		/// </summary>
		LengthWastage,
		QuantityWastage,
		CostWastage,
		MaterialCost,
		ProxyCostCategory,
		// The grid cut wastage schemes that an order transaction keeps (part 117); appended.
		GridCutCost,
		GridCutQuantity,
	}
}
