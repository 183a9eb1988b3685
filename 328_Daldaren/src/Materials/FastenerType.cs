using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for FastenerType.
	/// </summary>
	[Flags]
	public enum FastenerType
	{
		/// <summary>
		/// Tensioner is 0x12, which is Screw | Washer combined rather than a bit of its own; for
		/// example Tensioner &amp; Screw is nonzero.
		/// </summary>
		Nail	= 0x01,
		Screw	= 0x02,
		Bolt	= 0x04,
		Nut		= 0x08,
		Washer	= 0x10,
		Tensioner = 0x12,
		// Part 185: a fastener of no known kind (no bit set).
		Unknown = 0
	};
}
