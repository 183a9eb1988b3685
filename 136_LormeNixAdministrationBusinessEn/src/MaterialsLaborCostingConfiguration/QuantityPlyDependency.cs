namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// Options for dependency of a material's quantity when plies are applied.
	/// </summary>
	public enum QuantityPlyDependency
	{
		/// <summary>
		/// The material is unaffected by plies.
		/// </summary>
		None,
		/// <summary>
		/// The material's quantity must be multiplied by the number of plies.
		/// </summary>
		IncludesPly
	}
}
