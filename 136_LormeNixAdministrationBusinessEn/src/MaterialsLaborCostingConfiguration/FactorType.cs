using LormeNix.Foundation.Utilities.Serialization;
using System;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// FactorType
	/// </summary>
	[Serializable]
	[PersistentlySerializable(Namespace = MaterialsLaborCostingSerializationHelper.Namespace)]
	public enum FactorType
	{
		/// <summary>
		/// The input value factor type.
		/// </summary>
		InputValue,

		/// <summary>
		/// The constant factor type.
		/// </summary>
		Constant,

		/// <summary>
		/// The variable factor type.
		/// </summary>
		Variable,

		/// <summary>
		/// The formula factor type.
		/// </summary>
		Formula,

		/// <summary>
		///  The matrix factor type.
		/// </summary>
		Matrix,

		// All properties, which the labor cost calculation business controller (part 137) leaves out of the factor types; appended.
		AllProperties
	}
}
