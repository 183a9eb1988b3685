namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of product types used by cost consumption.</summary>
	public enum CostConsumptionProductType
	{
		/// <summary>
		/// The numbers are explicit and must stay fixed for stored values to keep their meaning.
		/// </summary>
		Roof = 0,
		Floor = 1,
		Wall = 2,
		Item = 3,
		// The product type of a new cost rule, and that of a product of none of the kinds above.
		Other = 4,
		None = -1,
		// The product types part 139's costing gives factory-built trusses and wall pieces.
		LormeNixBuild = 5,
		Component = 6,
		// The product types part 266's cloud export prices framework and unit-priced materials by.
		Framework = 7,
		Unit = 8,
	}
}
