using System.Resources;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// The level that a calculation should be calculated at.
	/// </summary>
	[LormeNix.Foundation.Utilities.Serialization.PersistentlySerializable(Namespace = MaterialsLaborCostingSerializationHelper.Namespace)]
	public enum CalculationLevel
	{
		/// <summary>
		/// The calculation should be calculated at an item level.
		/// </summary>
		Item,
		/// <summary>
		/// The calculation should be calculated for the entire batched component.
		/// </summary>
		Batched,
		// A calculation over a whole cost category (the labor cost calculation screen, part 135), appended.
		CostCategory
	}
}
