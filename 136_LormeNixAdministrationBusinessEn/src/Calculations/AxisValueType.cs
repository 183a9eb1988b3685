using LormeNix.Foundation.Utilities.Serialization;
using System;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	/// AxisValueTypes
	/// </summary>
	[PersistentlySerializable(Namespace = CalculationsSerializationHelper.Namespace)]
	public enum AxisValueType
	{
		/// <summary>
		/// Component Details Axis Value Type
		/// </summary>
		ComponentDetails,

		/// <summary>
		/// The variable axis value type specifying the current value is a variable.
		/// </summary>
		Variable,

		/// <summary>
		/// The labor cost constant axis value type.
		/// </summary>
		Constant,

		/// <summary>
		/// The labor cost matrix axis value type.
		/// </summary>
		Matrix,

		/// <summary>
		/// Labor Cost Calculation Axis Value Type
		/// </summary>
		LaborCostCalculation
	}
}
