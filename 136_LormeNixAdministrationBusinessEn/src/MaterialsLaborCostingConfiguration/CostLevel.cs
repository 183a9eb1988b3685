using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Resources;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// CostLevel 
	/// </summary>
	[Serializable]
	[PersistentlySerializable(Namespace = MaterialsLaborCostingSerializationHelper.Namespace)]
	public enum CostLevel
	{
		/// <summary>
		/// Calculate costs for a single component (structure) and store info on the component.
		/// </summary>
		SingleComponent,
		/// <summary>
		/// Calculate costs for multiple components (structures).
		/// </summary>
		MultipleComponents,

		/// <summary>
		/// Calculate costs across all structures owned by an order transaction.
		/// </summary>
		OrderTransactions,

		// The material level, as the labor cost calculation business controller (part 137) gives a new calculation; appended.
		Material
	}
}
