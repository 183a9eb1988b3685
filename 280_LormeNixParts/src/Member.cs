/*
 * Declares the named values shared in LormeNix.Parts for member state, truss orientation, end
 * cuts, hinge and field details, sheathing, splice blocks, hangers and connections; several are
 * bit sets whose combined entries are built by OR from single bits, and the rest are plain ordered
 * lists.
 */
using System;

namespace LormeNix.Parts
{
	/// <summary>
	/// Exist and HavePoints are separate bits, so ExistAndHavePoints (0x03) equals Exist |
	/// HavePoints, and a test for it must check both bits, not just one.
	/// </summary>
	[Flags, Serializable]
	public enum MemberConditionEnum
	{
		Exist = 0x01,
		HavePoints = 0x02,
		ExistAndHavePoints = 0x03
	}

	public enum MemberPosEnum
	{

		MP_TOP = 0,
		MP_BOTTOM = 1
	}

	[Serializable]
	public enum DrawSequenceEnum
	{

		DRAW_NONE = 0,
		DRAW_FIRST = 1,
		DRAW_SECOND = 2,
		DRAW_THIRD = 3
	}

	[Serializable]
	public enum EndCutTypeEnum
	{
		NONE = 0,
		DOUBLE_CUT_WEBS = 1,
		SINGLE_CUT_WEBS = 2,
		SQUARE_CUT_WEBS = 3,
		// Part 167's default web end cut: a new value.
		Standard = 4,
	}

	/// <summary>
	/// Entries after S_UNK take implicit values 1 to 6, so S_MAX is 7, one more than the last real
	/// side.
	/// </summary>
	public enum SideEnum
	{
		/// <summary>
		/// Unknown.
		/// </summary>
		S_UNK = 0,
		/// <summary>
		/// Left.
		/// </summary>
		S_LEFT,
		/// <summary>
		/// Right.
		/// </summary>
		S_RIGHT,
		/// <summary>
		/// Top.
		/// </summary>
		S_TOP,
		/// <summary>
		/// Bottom.
		/// </summary>
		S_BOTTOM,
		/// <summary>
		/// Front side.
		/// </summary>
		S_FRONT,
		/// <summary>
		/// Back side.
		/// </summary>
		S_BACK,
		/// <summary>
		/// Max members on a side.
		/// </summary>
		S_MAX
	};

	[Serializable]
	public enum TrussDirEnum
	{

		TD_UP = 0,
		TD_DOWN = 1
	}

	[Serializable]
	public enum TrussPosEnum
	{

		TP_FRONT = 0,
		TP_BACK = 1,
		TP_TOP = 2
	}

	[Serializable]
	public enum TrussSkewEnum
	{
		TS_LEFT = 0,
		TS_RIGHT = 1,
		TS_BOTH = 2
	}

	/// <summary>
	/// Each base flag is its own bit; MTF_TRIMMABLE is BC, WEDGE and RNFRMBR together, and MTF_WOOD
	/// sets every base bit except REF, CONNECTOR and SCAB, so a member type is tested against them
	/// with a bitwise AND.
	/// </summary>
	[Flags]
	public enum MemberTypeFlags
	{
		MTF_NONE = 0,
		MTF_REF = 0x00000001,
		MTF_TC = 0x00000002,
		MTF_BC = 0x00000004,
		MTF_WEB = 0x00000008,
		MTF_WEDGE = 0x00000010,
		MTF_RNFRMBR = 0x00000020,
		MTF_BLOCK = 0x00000040,
		MTF_OTHER = 0x00000080,
		MTF_CONNECTOR = 0x00000100,
		MTF_RNFRWEB = 0x00000200,
		MTF_SCAB = 0x00000400,
		MTF_EV = 0x00000800,
		MTF_WALL = 0x00001000,
		MTF_COLLAR = 0x00002000,
		MTF_TRIMMABLE = MTF_BC | MTF_WEDGE | MTF_RNFRMBR,
		MTF_WOOD = MTF_TC | MTF_BC | MTF_WEB | MTF_WEDGE | MTF_RNFRMBR | MTF_BLOCK | MTF_OTHER | MTF_RNFRWEB | MTF_EV | MTF_WALL | MTF_COLLAR
	}

	/// <summary>
	/// Values are implicit from 0, so MAX_HINGE_FIELD_DETAILS is 34, the count of entries before
	/// it; adding an entry anywhere but just before it renumbers everything after.
	/// </summary>
	public enum HingeFieldDetail
	{
		NONE_HFD,
		GAP_JOINT_HINGE_HFD,
		BUTT_JOINT_HINGE_HFD,
		FLIP_TOP_JOINT_HINGE_HFD,
		KNEE_WALL_HINGE_HFD,
		SQR_BUTT_HINGE_HFD,
		FIELD_SPLICE_HFD,
		FIELD_BREAK_HFD,
		FIELD_VERTBREAK_HFD,
		FIELD_SINGLEWEB_HFD,
		FIELD_OVERLAP_HFD,
		FIELD_SPLICE_HINGE_HFD,
		FIELD_BREAK_HINGE_HFD,
		FIELD_VERTBREAK_HINGE1_HFD,
		FIELD_VERTBREAK_HINGE2_HFD,
		FIELD_PERP_KNEE_WALL_HINGE_HFD,
		FIELD_PAR_KNEE_WALL_HINGE1_HFD,
		FIELD_PAR_KNEE_WALL_HINGE2_HFD,
		DOUBLE_HINGE_JOINT_HFD,
		LEFT_BENT_HINGE_JOINT_HFD,
		RIGHT_BENT_HINGE_JOINT_HFD,
		PEAK_BUTT_JOINT_HINGE_HFD,
		KNEE_WALL_JOINT_HINGE_HFD,
		FIELD_VERTBREAK_MITRE_HFD,
		FIELD_VERTBREAK_MITRE_HINGE1_HFD,
		FIELD_VERTBREAK_MITRE_HINGE2_HFD,
		KNEEWALL_KP_SSP_HFD,
		KNEEWALL_KP_MITRE_SSP_HFD,
		KNEEWALL_BC_SSP_HFD,
		KNEEWALL_KP_SSPR_HFD,
		KNEEWALL_KP_MITRE_SSPR_HFD,
		KNEEWALL_BC_SSPR_HFD,
		DOUBLE_HINGE_JOINT_NOTCHCUT_HFD,
		DOUBLE_HINGE_JOINT_ANGLECUT_HFD,
		MAX_HINGE_FIELD_DETAILS,
	}

	public enum NailLocFlagEnum
	{
		NF_NONE = 0,
		NF_NON_REMOVABLE = 1
	}

	[Serializable]
	public enum SheathSideEnum
	{
		/// <summary>
		/// The three sheathing enums use separate blocks at 15000, 15100 and 15200, so no value is
		/// shared between them.
		/// </summary>
		FrontSide = 15100,
		BackSide = 15101,
		BothSides = 15102
	}

	[Serializable]
	public enum SheathingOptionEnum
	{
		FullSheath = 15000,
		LeftPitch = 15001,
		RightPitch = 15002,
		CenterSheath = 15003,
		Cathedral = 15004,
		PartialSheath = 15005,
		FullFloorSheath = 15006,
	}

	[Serializable]
	public enum SheathingPageEnum
	{
		SheathingPage = 15200,
		FrontSheathPage = 15201,
		BackSheathPage = 15202,
	}

	public enum SpliceBlockLocation
	{
		SPBLK_NONE = 0x00,
		SPBLK_TOP = 0x01,
		SPBLK_BOTTOM = 0x02,
		/// <summary>
		/// SPBLK_BOTH is SPBLK_TOP | SPBLK_BOTTOM.
		/// </summary>
		SPBLK_BOTH = 0x03,
		SPBLK_GOODWEB = 0x04,
		SPBLK_BADWEB = 0x08,
		SPBLK_MIN_EXT = 0x10,
		SPBLK_USER_REMOVED = 0x20,
		SPBLK_SAFETY = 0x40,
		/// <summary>
		/// SPBLK_RESET ORs every bit except SPBLK_USER_REMOVED, giving 0x5F, so AND-ing a location
		/// with it clears only that one bit.
		/// </summary>
		SPBLK_RESET = SPBLK_NONE | SPBLK_TOP | SPBLK_BOTTOM | SPBLK_GOODWEB | SPBLK_BADWEB | SPBLK_MIN_EXT | SPBLK_SAFETY
	}



	public enum Dado_Cut_Type
	{

		REGULAR = 0,
		DHP_CNOTCH_CUT = 1,
		DHP_ANGLE_CUT = 2
	}

	public enum Dado_Edge_Of_Chord_Type
	{
		TOP = 0,
		BOTTOM = 1
	}

	[Serializable]
	public enum ManualFlagEnum
	{
		/// <summary>
		/// These are consecutive states rather than bits, so a value is matched by equality.
		/// </summary>
		NotManual = 0,
		IsManual = 1,
		FailedManualGeom = 2,
		FailedManualLoad = 3
	}

	[Flags, Serializable]
	public enum AdjustedDefaultMaterialEnum
	{
		/// <summary>
		/// Each entry past NONE is one shifted bit, so manual and heel adjustments can be recorded
		/// in one value.
		/// </summary>
		ADJ_DEFMAT_NONE = (0),
		ADJ_DEFMAT_MANUAL = (1 << 0),
		ADJ_DEFMAT_HEELS = (1 << 1),
	};

	[Serializable]
	public enum HangerUseFlagEnum
	{
		/// <summary>
		/// Each entry is a distinct bit from 1 up to 1024, so several uses can be ORed into one
		/// value.
		/// </summary>
		HNGSIZE_USEFLAG_TOP = 1 << 0,
		HNGSIZE_USEFLAG_BOTTOM = 1 << 1,
		HNGSIZE_USEFLAG_MASONRY = 1 << 2,
		HNGSIZE_USEFLAG_TRUSS = 1 << 3,
		HNGSIZE_USEFLAG_LOOSE = 1 << 4,
		HNGSIZE_USEFLAG_NOHANGERFOUND = 1 << 5,
		HNGSIZE_USEFLAG_STOCKED = 1 << 6,
		HNGSIZE_USEFLAG_TOPMOUNT = 1 << 7,
		HNGSIZE_USEFLAG_CUSTOM = 1 << 8,
		HNGSIZE_USEFLAG_VIRTUAL = 1 << 9,
		HNGSIZE_USEFLAG_BIDIRECTIONAL = 1 << 10
	};

	[Flags, Serializable]
	public enum HngConnectionTypeEnum
	{
		/// <summary>
		/// TrussToTruss is zero, so it is the value left when neither TrussToWall nor
		/// BearingEnhancer is set, and Enum.HasFlag with it is true for any value.
		/// </summary>
		TrussToTruss = 0x00,
		TrussToWall = 0x01,
		BearingEnhancer = 0x02
	}
}
