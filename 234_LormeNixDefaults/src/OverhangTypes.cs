using System;

namespace LormeNix.Defaults
{

	/// <summary>
	/// Specifies the overhang types.
	/// </summary>
	[Serializable]
	public enum OverhangTypes
	{
		/// <summary>bottom overhang soffit runs vertically</summary>
		Plumb = 0,
		/// <summary> bottom overhang soffit runs at the same angle as the top chord</summary>
		Square = 1,
		/// <summary>bottom overhang soffit runs horizontal</summary>
		Level = 2,
		/// <summary> the outer web piece runs down to the bottom chord but DOES NOT go underneath it</summary>
		Return = 3,
		/// <summary>the overhang is framed as a ladder (what part 140's overhang starts with)</summary>
		Ladder = 4,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		DoublePlumbCut = 5,
		FourWayPitch = 6,
		HipFromCorner = 7,
		// Read by the truss display properties (part 318) under these names.
		DoubleCut,
		EndReducingCut,
	}
}
