namespace LormeNix.Pieces
{
	/// <summary>
	/// Style of metal web placement on a member.
	/// </summary>
	public enum PosiStyle
	{
		NO_POSI = 0,
		FULL_POSI = 1,
		NEAR_POSI = 2,
		FAR_POSI = 3,
		ISMETAL = 4,
		// Read by part 280's repair scab.
		Y6,
		// Read by the truss helpers (part 299): the style of a member that is not a metal-web one.
		Undefined,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		FortyFive,
		FourtyFiveHalf,
		Vertical,
		// The metal-web pieces the projects shell's truss image (part 182) shows as they lie in the
		// truss: a strut, a member and a joist; appended.
		PosiStrut = Vertical + 1,
		PosiMember,
		PosiJoist,
		// The style the model import (part 182) gives the one member it makes for a wall's nailing
		// pieces; appended.
		DoublePole,
	}
}
