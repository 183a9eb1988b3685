using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Describes a property grid type that may be converted to a type by specifying a string description of
	/// the prospective object.
	/// </summary>
	internal interface IStringInputExpandablePickerConvertible : IDisplayProperties, ICloneable
	{
		/// <summary>
		/// Gives an opportunity to update the type with the representation content
		/// of the type as determined from the caller.
		/// </summary>
		/// <param name="value"></param>
		void SetValue(string value);
	}
}
