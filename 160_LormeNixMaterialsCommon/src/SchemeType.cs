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
		// The names the facility pricing settings (part 135) read for the wastage schemes above.
		Length = LengthWastage,
		Quantity = QuantityWastage,
		Cost = CostWastage,
		// The names the projects shell's structure pricing tab (part 182) reads for the length
		// rounding, quantity (consumption) and cost wastage schemes above.
		RoundingRule = LengthWastage,
		ConsumptionRule = QuantityWastage,
		CostWastageRule = CostWastage
	}
}
