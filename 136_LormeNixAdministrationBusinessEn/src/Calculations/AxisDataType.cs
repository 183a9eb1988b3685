using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	/// AxisDataTypes
	/// </summary>
	[PersistentlySerializable(Namespace = CalculationsSerializationHelper.Namespace)]
	public enum AxisDataType
	{
		/// <summary>
		/// None Data Type
		/// </summary>
		None,
		/// <summary>
		/// String Data Type
		/// </summary>
		String,
		/// <summary>
		/// Numeric Data Type
		/// </summary>
		Numeric,
		/// <summary>
		/// Selection Data Type
		/// </summary>
		Selection,
		/// <summary>
		/// EntityGroup Data Type
		/// </summary>
		EntityGroup
	}
}
