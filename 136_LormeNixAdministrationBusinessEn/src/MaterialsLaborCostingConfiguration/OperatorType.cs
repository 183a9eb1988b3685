using LormeNix.Foundation.Utilities.Serialization;
using System.Resources;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// OperatorType
	/// </summary>
	[PersistentlySerializable(Namespace = MaterialsLaborCostingSerializationHelper.Namespace)]
	public enum OperatorType
	{
		/// <summary>
		/// Add
		/// </summary>
		Add,

		/// <summary>
		/// Subtract
		/// </summary>
		Subtract,

		/// <summary>
		/// Multiply
		/// </summary>
		Multiply,

		/// <summary>
		/// Divide
		/// </summary>
		Divide,
	}
}
