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
		EntityGroup,
		// The kinds the matrix screens (part 135) name that have none above, appended; then the names they read for kinds above.
		Components,
		Date,
		Double,
		EntityType,
		EntityTypeEntries,
		EntityTypes,
		Integer,
		Measurement,
		MenuPrice,
		NumericRange,
		Ratio,
		SpecificValues,
	}
}
