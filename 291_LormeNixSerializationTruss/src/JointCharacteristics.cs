using System;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// A 64-bit flag set: each single flag is one bit and can be combined with the others.
    /// </summary>
    [Flags]
    public enum JointCharacteristics : long
    {
        //  Joint Characteristic Type (jtchar)
        NONE_JNT = 0x0000000000000000,
        PLATE_ON_FLAT_JNT = 0x0000000000000001,
        REMOVED_JNT = 0x0000000000000002,
        MERGED_JNT = 0x0000000000000004,
        SPLIT_JNT = 0x0000000000000008,
        STACKED_JNT = 0x0000000000000010,
        HEEL_JNT = 0x0000000000000020,
        BREAK_JNT = 0x0000000000000040,
        SPLICED_JNT = 0x0000000000000080,
        BEARING_JNT = 0x0000000000000100,
        LEFTBRG_JNT = 0x0000000000000200,
        TOPBEAR_JNT = 0x0000000000000400,
        REINF_PLATE_JNT = 0x0000000000000800,
        WEDGE_PLATE_JNT = 0x0000000000001000,
        BLOCK_PLATE_JNT = 0x0000000000002000,
        STACK_PLATE_JNT = 0x0000000000004000,
        NONSTRUCT_PLATE_JNT = 0x0000000000008000,
        METALWEB_JNT = 0x0000000000010000,
        FIELD_JNT = 0x0000000000020000,
        TIE_PLATE_JNT = 0x0000000000040000,
        SHEAR_PLATE_JNT = 0x0000000000080000,
        OVERLAY_PLATE_JNT = 0x0000000000100000,
        MAN_ADDED_PLATE_JNT = 0x0000000000200000,
        HINGE_SHEAR_PLATE_JNT = 0x0000000000400000,
        FAILED_HINGE_JNT = 0x0000000000800000,
        HIGH_TEN_T_VAL_JNT = 0x0000000001000000,
        HIGH_TEN_M_VAL_JNT = 0x0000000002000000,
        HIGH_TEN_S_VAL_JNT = 0x0000000004000000,
        RETAIN_IGNORE_PLT_JNT = 0x0000000008000000,
        BEARING_PLATE_JNT = 0x0000000010000000,
        /// <summary>
        /// From bit 29 up the literals carry an L suffix; the underlying type is long throughout.
        /// </summary>
        MDSM_ADJUSTED_JNT = 0x0000000020000000L,
        SAFETY_BLOCK_JNT = 0x0000000040000000L,
        PRESCRIPTIVE_JNT = 0x0000000080000000L,
        BOTTOM_CUTBACK_STACK_JNT = 0x0000000100000000L,
        RIGHT_SIDE_ANGLED_PLATE_JNT = 0x0000000200000000L,
		RIGHTBRG_JNT = 0x0000000400000000L,
		ANTISPLIT_JNT = 0x0000000800000000L, 
		MATRIXWEB_JNT = 0x0000001000000000L,
		ONE_TOW_DBLCUT_JNT = 0x0000002000000000L,
		USER_EDITED_JNT = 0x0000004000000000L,		//Prevent 'Left Start Radius' & 'Right Start Radius' from being overwritten when Web splits are removed and added again
		HNG_ANTISPLIT_JNT=0x0000008000000000L,				// Antisplit joint for hinged member
		WEB_PASS_THRU_JNT = 0x0000010000000000L,			//Antisplit vertical web passes thru the split joint

        //
        // WARNING  the value of 0x0000020000000000 has been usd by ANTE for ROOM	
        //

		MERGE_MASTER_PLATE_JNT = 0x0000020000000000L,	//Differentiate from normal plates
		COMPLEX_JNT = 0x0000040000000000L,				//More complicated geometry like two detailed webs at the band of the joint
		ANTE_SPLIT_OPERATION = 0x0000080000000000L,		//To support pre-split functionality
		SPLIT_MASTER_PLATE_JNT = 0x0000100000000000L,   //Differentiate from normal plates.
		RETAIN_PLT = 0x0000200000000000L,
		SPLIT_RAFTER_SPLICE_JNT = 0x0000400000000000L,  //Split rafter, but do not antisplit. Used for Knee Wall Studs.
		SPLIT_RAFTER_SHEAR_JNT = 0x0000800000000000L,   //Split rafter, but do not antisplit. Use for Raking TC.
		RAKING_TOP_CHORD_STITCH_JNT = 0x0001000000000000L,
		RAFTER_KICKER_JNT = 0x0002000000000000L,	//Raking kicker
		XCB_JNT = 0x0004000000000000L,					//XCB Plate
		XCB_RELATED_JNT = 0x0008000000000000L,			//Related connection points
		/// <summary>
		/// A composite mask: the RAKING_TOP_CHORD_STITCH_JNT bit plus 0xF800, which is REINF,
		/// WEDGE, BLOCK, STACK and NONSTRUCT plate. HasFlag on it succeeds only when all six bits
		/// are set.
		/// </summary>
		AUX_PLATE_JNT = 0x000100000000F800L,				//Aux Plate
		/// <summary>
		/// A composite mask: HNG_ANTISPLIT (0x80_0000_0000), ANTISPLIT (0x8_0000_0000), and
		/// 0x5C0000, which is HINGE_SHEAR, OVERLAY, SHEAR and TIE plate.
		/// </summary>
		NOBITE_PLATE_JNT = 0x00000088005C0000L,			//Nobite Plate
        /// <summary>
        /// The three bits do not overlap, so + gives the same as |: 0x1000000 + 0x2000000 +
        /// 0x4000000 = 0x7000000.
        /// </summary>
        HIGH_TEN_VAL_JNT = HIGH_TEN_T_VAL_JNT+HIGH_TEN_M_VAL_JNT+HIGH_TEN_S_VAL_JNT, //Just to make SPTK group & back compatible
        /// <summary>
        /// -1 sets all 64 bits, so it includes every flag, defined or not.
        /// </summary>
        ALL_JNT = -1L
    }
}
