using System;

namespace LormeNix.Geometry.Utilities
{
	/// <summary>
	/// Provides information as to what a point is near or where it is located.
	/// </summary>
	[Flags]
	public enum Location
	{
		/// <summary>
		/// Indicates that the item is not near anything or is not in any particular place.
		/// </summary>
		None = 0x00,

		/// <summary>
		/// Indicates that the item is near the left.
		/// </summary>
		Left = 0x01,

		/// <summary>
		/// Indicates that the item is near the right.
		/// </summary>
		Right = 0x02,

		/// <summary>
		/// Indicates that the item is near the top.
		/// </summary>
		Top = 0x04,

		/// <summary>
		/// Indicates that the item is near the bottom.
		/// </summary>
		Bottom = 0x08,

		/// <summary>
		/// Indicates that the item is near the middle.
		/// </summary>
		Middle = 0x10,

		/// <summary>
		/// Indicates that the item is near the front.
		/// </summary>
		Front = 0x20,

		/// <summary>
		/// Indicates that the item is near the back.
		/// </summary>
		Back = 0x40,

		/// <summary>
		/// Indicates that the item is near the left or the right.
		/// </summary>
		LeftOrRight = Left | Right,

		/// <summary>
		/// Indicates that the item is near the top or the left.
		/// </summary>
		TopOrLeft = Top | Left,

		/// <summary>
		/// Indicates that the item is near the top or the right.
		/// </summary>
		TopOrRight = Top | Right,

		/// <summary>
		/// Indicates that the item is near the top or the bottom.
		/// </summary>
		TopOrBottom = Top | Bottom,

		/// <summary>
		/// Indicates that the item is near the bottom or the left.
		/// </summary>
		BottomOrLeft = Bottom | Left,

		/// <summary>
		/// Indicates that the item is near the bottom or the right.
		/// </summary>
		BottomOrRight = Bottom | Right,

		/// <summary>
		/// Combined members are masks of two flags. (value &amp; TopOrLeft) != 0 is true when
		/// either flag is set, but HasFlag(TopOrLeft) needs both. None is 0, so HasFlag(None) is
		/// always true.
		/// </summary>
		FrontOrBack = Front | Back,

		/// <summary>
		/// The truss engine's upper-case names for the top and bottom side.
		/// </summary>
		TOP = Top,

		BOTTOM = Bottom,
		// Read by the North American building codes (part 226): where wind acts on a truss part.
		ExteriorRoof = 0x80,
		OutwardFacing = 0x100,
		// Read by the load list (part 278): a load at the end location.
		END = 0x200,
	}
}
