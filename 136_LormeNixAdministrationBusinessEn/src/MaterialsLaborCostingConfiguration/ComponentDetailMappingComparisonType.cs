namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// Defines the types of comparisons that make the component detail mapping unique.
	/// </summary>
	public enum ComponentDetailMappingComparisonType
	{
		/// <summary>
		/// None means we don't have to do any unique length comparison on top of mapping type.
		/// </summary>
		None,
		/// <summary>
		/// Length indicates that the input and mapping's length must match to be considered a unique (one value assertion) match.
		/// </summary>
		Length,
		// A detail compared as free text, whose sort key the management sort provider (part 153) gives a
		// length unit; appended.
		FreeText
	}
}
