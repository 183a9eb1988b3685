using LormeNix.Foundation.Utilities.Serialization;
using System;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	/// AxisSelectionType
	/// </summary>
	[PersistentlySerializable(Namespace = CalculationsSerializationHelper.Namespace)]
	public enum AxisSelectionType
	{
		/// <summary>
		/// Components Selection Type
		/// </summary>
		Components,

		/// <summary>
		/// Roof Types Selection Type
		/// </summary>
		RoofTypes,

		/// <summary>
		/// Floor Types Selection Type
		/// </summary>
		FloorTypes,

		/// <summary>
		/// Wall Types Selection Type
		/// </summary>
		WallTypes,
		// The selections the matrix screens (part 135) name; appended.
		ApplicationContainer,
		ApplicationLocation,
		Colour,
		CustomEntity,
		Default,
		Grade,
		LIBRARYENTRIES,
		Post,
		ProductCategory,
		ProductLine,
		REGISTERENTRIES,
		Sort,
		Total
	}
}
