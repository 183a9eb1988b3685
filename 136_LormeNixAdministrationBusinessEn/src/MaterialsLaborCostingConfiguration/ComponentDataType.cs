using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Resources;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// ComponentDataType
	/// </summary>
	[Serializable]
	[PersistentlySerializable(Namespace = MaterialsLaborCostingSerializationHelper.Namespace)]
	public enum ComponentDataType
	{
		/// <summary>
		/// Defines the Line as from Labor Cost Category
		/// </summary>
		LaborCostCategory = 1,

		/// <summary>
		/// Defines the Line as from Labor Cost Calculation
		/// </summary>
		LaborCostCalculation = 2,

		/// <summary>
		/// Defines the Line as from Component Detail
		/// </summary>
		ComponentDetail = 3,

		// A product item's attribute, the left side that the condition business controller (part 137) gives a new condition; appended.
		ProductItemAttribute = 4,
        // The kinds the labour costing screens (part 135) name that have none above, appended; then the
        // name they read for product item attributes.
        Category = 5,
        Material = 6,
        Method = 7,
        FilterInt = 8,
        IntegerValue = 9,
        ApplySizeSelection,
        ComponentData,
        Detail,
        DiscreteComponentData
	}
}
