using System;

namespace LormeNix.Pieces
{
	/// <summary>
	/// Bit flags; the combined members are unions of the single faces, e.g. FrontAndBack = 0x4 |
	/// 0x8 = 0xC.
	/// </summary>
	[Flags]
	public enum ConnectionFace
	{
		Undefined = 0x0,
		Top = 0x1,
		Bottom = 0x2,
		Front = 0x4,
		Back = 0x8,
		FrontAndBack = 0xC,
		TopAndBottom = 0x3,
		AllFaces = 0xF,
		// Read by part 280's hanger part: the girder's sides, opposite a carried truss's direction.
		Left = 0x10,
		Right = 0x20,
		// Read by part 108 (connection design of a truss's hangers).
		NoMountOrGrain = 0x40,
	}
}
