using LormeNix.Foundation.Utilities.Serialization;
using System;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	/// AxisTypes
	/// </summary>
	[PersistentlySerializable(Namespace = CalculationsSerializationHelper.Namespace)]
	public enum AxisType
	{
		/// <summary>
		/// Layers Axis Type
		/// </summary>
		Layer,

		/// <summary>
		/// Row Axis Type
		/// </summary>
		Row,

		/// <summary>
		/// Column Axis Type
		/// </summary>
		Column,
	}
}
