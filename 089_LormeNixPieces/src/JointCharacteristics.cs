/*
 * Holds joint traits as single bits in a 64-bit flags enum, so one long can carry several traits
 * at once. A few members are masks made of several bits, and tests against them behave differently
 * from tests against a single bit.
 */
using System;

namespace LormeNix.Pieces
{
	[Serializable]
	[Flags]
	public enum JointCharacteristics : long
	{
		NONE_JNT = 0L,
		PLATE_ON_FLAT_JNT = 0x1L,
		REMOVED_JNT = 0x2L,
		MERGED_JNT = 0x4L,
		SPLIT_JNT = 0x8L,
		STACKED_JNT = 0x10L,
		HEEL_JNT = 0x20L,
		BREAK_JNT = 0x40L,
		SPLICED_JNT = 0x80L,
		BEARING_JNT = 0x100L,
		LEFTBRG_JNT = 0x200L,
		TOPBEAR_JNT = 0x400L,
		REINF_PLATE_JNT = 0x800L,
		WEDGE_PLATE_JNT = 0x1000L,
		BLOCK_PLATE_JNT = 0x2000L,
		STACK_PLATE_JNT = 0x4000L,
		NONSTRUCT_PLATE_JNT = 0x8000L,
		METALWEB_JNT = 0x10000L,
		FIELD_JNT = 0x20000L,
		TIE_PLATE_JNT = 0x40000L,
		SHEAR_PLATE_JNT = 0x80000L,
		OVERLAY_PLATE_JNT = 0x100000L,
		MAN_ADDED_PLATE_JNT = 0x200000L,
		HINGE_SHEAR_PLATE_JNT = 0x400000L,
		FAILED_HINGE_JNT = 0x800000L,
		HIGH_TEN_T_VAL_JNT = 0x1000000L,
		HIGH_TEN_M_VAL_JNT = 0x2000000L,
		HIGH_TEN_S_VAL_JNT = 0x4000000L,
		RETAIN_IGNORE_PLT_JNT = 0x8000000L,
		BEARING_PLATE_JNT = 0x10000000L,
		MDSM_ADJUSTED_JNT = 0x20000000L,
		SAFETY_BLOCK_JNT = 0x40000000L,
		PRESCRIPTIVE_JNT = 0x80000000L,
		BOTTOM_CUTBACK_STACK_JNT = 0x100000000L,
		RIGHT_SIDE_ANGLED_PLATE_JNT = 0x200000000L,
		RIGHTBRG_JNT = 0x400000000L,
		ANTISPLIT_JNT = 0x800000000L,
		MATRIXWEB_JNT = 0x1000000000L,
		ONE_TOW_DBLCUT_JNT = 0x2000000000L,
		USER_EDITED_JNT = 0x4000000000L,
		HNG_ANTISPLIT_JNT = 0x8000000000L,
		WEB_PASS_THRU_JNT = 0x10000000000L,
		MERGE_MASTER_PLATE_JNT = 0x20000000000L,
		COMPLEX_JNT = 0x40000000000L,
		ANTE_SPLIT_OPERATION = 0x80000000000L,
		SPLIT_MASTER_PLATE_JNT = 0x100000000000L,
		RETAIN_PLT = 0x200000000000L,
		SPLIT_RAFTER_SPLICE_JNT = 0x400000000000L,
		SPLIT_RAFTER_SHEAR_JNT = 0x800000000000L,
		RAKING_TOP_CHORD_STITCH_JNT = 0x1000000000000L,
		RAFTER_KICKER_JNT = 0x2000000000000L,
		XCB_JNT = 0x4000000000000L,
		XCB_RELATED_JNT = 0x8000000000000L,
		/// <summary>
		/// Mask of REINF_PLATE, WEDGE_PLATE, BLOCK_PLATE, STACK_PLATE, NONSTRUCT_PLATE (0xF800) and
		/// RAKING_TOP_CHORD_STITCH (bit 48). HasFlag(AUX_PLATE_JNT) needs all six bits; (value
		/// &amp; AUX_PLATE_JNT) != 0 needs any one.
		/// </summary>
		AUX_PLATE_JNT = 0x100000000F800L,
		/// <summary>
		/// Mask of TIE, SHEAR, OVERLAY and HINGE_SHEAR plates (0x5C0000) plus ANTISPLIT and
		/// HNG_ANTISPLIT.
		/// </summary>
		NOBITE_PLATE_JNT = 0x88005C0000L,
		/// <summary>
		/// Mask of the three HIGH_TEN bits, T, M and S (0x1000000 | 0x2000000 | 0x4000000).
		/// </summary>
		HIGH_TEN_VAL_JNT = 0x7000000L,
		/// <summary>
		/// Sets all 64 bits, so HasFlag of any member, ALL_JNT included, is true on this value.
		/// </summary>
		ALL_JNT = -1L,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		Retained = 4503599627370496,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		TCBearingPosnStockTiePlate = 0x20000000000000L,
		/// <summary>
		/// Retained is 2^52, just above XCB_RELATED_JNT's 2^51; TCBearingPosnStockTiePlate is 2^53
		/// and this is 2^54. Retained is a different bit from RETAIN_PLT.
		/// </summary>
		TCBearingStockTiePlateOnRightEnd = 0x40000000000000L,
	}
}
