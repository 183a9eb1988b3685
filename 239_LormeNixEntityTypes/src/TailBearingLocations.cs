using System;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// Describes whether a locate is on the top or bottom chords.
	/// </summary>
	[Flags()]
	public enum TailBearingLocations
	{
		/// <summary>
		/// No truss tail conventions are defined.
		/// </summary>
		[NameTag("TBL_None")]
		None = 0x00000000,

		/// <summary>
		/// The left top chord is where all conventional tail graphics should be applied.
		/// </summary>
		[NameTag("TBL_LeftTopChord")]
		LeftTopChord = 0x00000001,

		/// <summary>
		/// The left bottom chord is where all conventional tail graphics should be applied.
		/// </summary>
		[NameTag("TBL_LeftBottomChord")]
		LeftBottomChord = 0x00000002,

		/// <summary>
		/// The right top chord is where all conventional tail graphics should be applied.
		/// </summary>
		[NameTag("TBL_RightTopChord")]
		RightTopChord = 0x00000004,

		/// <summary>
		/// The right bottom chord is where all conventional tail graphics should be applied.
		/// </summary>
		[NameTag("TBL_RightBottomChord")]
		RightBottomChord = 0x00000008
	}
}
