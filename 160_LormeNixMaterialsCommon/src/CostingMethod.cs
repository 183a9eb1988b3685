namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of costing methods.</summary>
	public enum CostingMethod
	{
		/// <summary>
		/// The values are powers of two but there is no Flags attribute, so a combined value does
		/// not format as names.
		/// </summary>
		StockLength = 1,
		Normal = 2,
		Aggregate = 4,
		// The costing forms the materials API (part 159) names.
		Product = 8,
		LinearLength = 16,
		LengthBased = StockLength | LinearLength,
		Pack = 32,
		Quantity = 64,
	}
}
