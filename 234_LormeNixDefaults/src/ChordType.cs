using System;

namespace LormeNix.Defaults
{


	/// <summary>
	/// Specifies the chord type.
	/// </summary>
	[Serializable]
	public enum ChordType
	{
		/// <summary>
		/// Values are explicit and zero is CT_NULL_CHORD, so an uninitialized ChordType field reads
		/// as no chord.
		/// </summary>
		CT_NULL_CHORD = 0,
		CT_TOP_CHORD = 1,
		CT_BOT_CHORD = 2,
		CT_WEB_CHORD = 3,
		CT_INT_CHORD = 4,
		CT_WALP_CHORD = 5,
		CT_OTHER_CHORD = 6,
		CT_MATRIX_CHORD = 7,
		CT_USP_JOINTER = 8,
		CT_FICTIVE = 9,
		CT_STUD_CHORD = 10,
		CT_LINTEL_CHORD = 11,
		CT_SILL_CHORD = 12,
		CT_WALLPLATE_CHORD = 13,
		CT_CHORD_BRACE = 14,
		// Read by part 108 (connection design of a truss's hangers).
		BlockingTruss,
		AlmedexUncutChord,
		LocalChord,
		DangleTruss,
		EraseTruss,
		GableTruss,
		HelperLocalChord,
		IntersectedChord,
		LocalWeb,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		BOTTOM = CT_BOT_CHORD,
		CollarTie = 24,
		CurrentBottom = 25,
		CurrentTop = 26,
		CurrentWeb = 27,
		// Part 302's name: a chord parallel to its opposite chord, after the values above.
		Parallel = 28,
		// Read by part 086: the chord family of a steel panel, after the values above.
		Regular,
		Chord,
		Valley,
		Unit,
		BasicOpen,
		FramingLayout,
		MWFS,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		tcSplice,
		bcSplice,
	}
}
