namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// Defines the different types of mappings that exists.
	/// </summary>
	public enum ComponentDetailMappingSourceType
	{
		/// <summary>
		/// A standard property.
		/// </summary>
		Property,
		/// <summary>
		/// A function that takes many component details and returns one value.
		/// </summary>
		Function
	}
}
