using System;
using LormeNix.Foundation.Utilities.Serialization;
using System.Resources;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// QuantityToApply
	/// </summary>
	[Serializable]
	[PersistentlySerializable(Namespace = MaterialsLaborCostingSerializationHelper.Namespace)]
	public enum QuantityToApply
	{
		/// <summary>
		/// Total Quantity
		/// </summary>
		TotalQuantity,

		/// <summary>
		/// Total Quantity minus one
		/// </summary>
		TotalQuantityMinusOne,

		/// <summary>
		/// Quantity of One
		/// </summary>
		QuantityOfOne,

		/// <summary>
		/// Setup Quantity
		/// </summary>
		SetupQuantity
	}
}
