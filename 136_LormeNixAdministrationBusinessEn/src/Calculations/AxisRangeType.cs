using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	/// AxisRangeTypes
	/// </summary>
	[PersistentlySerializable(Namespace = CalculationsSerializationHelper.Namespace)]
	public enum AxisRangeType
	{
		/// <summary>
		/// LessThan Range Type
		/// </summary>
		LessThan,
		/// <summary>
		/// LessThanOrEqual Range Type
		/// </summary>
		LessThanOrEqualTo,
		/// <summary>
		/// Equal Range Type
		/// </summary>
		Equal
	}
}
