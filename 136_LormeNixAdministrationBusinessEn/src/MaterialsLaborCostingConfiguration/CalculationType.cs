using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Resources;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// CalculationType
	/// </summary>
    [Serializable]
	[PersistentlySerializable(Namespace=MaterialsLaborCostingSerializationHelper.Namespace)]
	public enum CalculationType
	{
		/// <summary>
		/// Calculate work units.
		/// </summary>
		WorkUnit,

		/// <summary>
		/// Calculate cost.
		/// </summary>
		Cost,

		/// <summary>
		/// Calculate both cost and work units.
		/// </summary>
		CostAndWorkUnit,

		/// <summary>
		/// Pre-Calculation
		/// </summary>
		PreCalculation,
		// No calculation, as the item cost breakdowns (part 179) test for it; appended.
		None,
		// A factor, as the labor cost calculation business controller (part 137) gives a new calculation; appended.
		Factor,
		// A count of what the calculation applies to, as the add labor cost calculation dialog (part 182) starts a calculation; appended.
		CountBased,
		// Worked out per piece, as the pricing details of part 156 leave such breakdowns out of an item's labor rows; appended.
		Pieces
	}
}
