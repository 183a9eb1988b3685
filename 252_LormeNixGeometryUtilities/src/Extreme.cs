using System;

namespace LormeNix.Geometry.Utilities
{
	/// <summary>
	/// Represents the different options that are useful when deciding if something is at an extreme point.
	/// </summary>
	[Flags]
	public enum Extreme
	{
		/// <summary>
		/// Displays that the extreme point is the leftmost point.
		/// </summary>
		LEFTMOST = 1 << 0,

		/// <summary>
		/// Displays that the extreme point is the rightmost point.
		/// </summary>
		RIGHTMOST = 1 << 1,

		/// <summary>
		/// Displays that the extreme point is the highest point.
		/// </summary>
		HIGHEST = 1 << 2,

		/// <summary>
		/// Displays that the extreme point is the lowest point.
		/// </summary>
		LOWEST = 1 << 3,
	}
}
