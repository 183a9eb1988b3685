using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Stores a bit mask
	/// </summary>
	[Flags]
	public enum UDMShape
	{
		/// <summary>
		/// Each shape is a separate bit so several can be OR-ed into one mask; there is no zero
		/// member, so an empty mask has no name.
		/// </summary>
		Rectangle = 1,
		IShape = 2,
		Flat = 4,
		Trapezoid = 8,
		CShape = 16
	}
}
