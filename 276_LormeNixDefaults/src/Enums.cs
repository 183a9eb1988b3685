using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;
using System; //  This library is required for certain enums that are derived from certain attributes.
using System.ComponentModel.Design;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Enumeration that defines the available Building Codes.
	/// </summary>
	[Serializable]
	public enum BUILDING_CODE_ID
	{
		BCODE_UNDEFINED = -1,  //  Region = NA
	   BCODE_BOCA_ANSI95 = 0,  //  Region = NA
		BCODE_SBC_ANSI95 = 1,  //  Region = NA
		BCODE_UBC_ANSI95 = 2,  //  Region = NA
	   BCODE_FRESNO_ANSI95 = 3,  //  Region = NA
		BCODE_WISC_ANSI95 = 4,  //  Region = NA
		BCODE_NBC_BOCA = 5,  //  Region = NA
		BCODE_SBC_SBCCI = 6,  //  Region = NA
		BCODE_UBC_ICBO = 7,  //  Region = NA
		BCODE_UBC_FRESNO = 8,  //  Region = NA
		BCODE_WISC = 9,  //  Region = NA
		BCODE_SFBC_ANSI95 = 10,  //  Region = NA
		BCODE_UBC97_ANSI95 = 11,  //  Region = NA
		BCODE_IBC2000 = 12,  //  Region = NA
		BCODE_IRC2000 = 13,  //  Region = NA
		BCODE_FBC2001 = 14,  //  Region = NA

		BCODE_BOCA_TPI2002 = 15,  //  Region = NA
		BCODE_SBC_TPI2002 = 16,  //  Region = NA
		BCODE_UBC_TPI2002 = 17,  //  Region = NA
		BCODE_FRESNO_TPI2002 = 18,  //  Region = NA
		BCODE_WISC_TPI2002 = 19,  //  Region = NA
		BCODE_SFBC_TPI2002 = 20,  //  Region = NA
		BCODE_UBC97_TPI2002 = 21,  //  Region = NA
		BCODE_IBC2000_TPI2002 = 22,  //  Region = NA
		BCODE_IRC2000_TPI2002 = 23,  //  Region = NA
		BCODE_FBC2001_TPI2002 = 24,  //  Region = NA

		BCODE_WISC_IBC_ANSI95 = 25,  //  Region = NA, IBC 2000 & IRC 2000 ICC
		BCODE_WISC_IBC_TPI2002 = 26,  //  Region = NA, IBC 2000 & IRC 2000 ICC
		BCODE_IBC2003_TPI2002 = 27,  //  Region = NA
		BCODE_IRC2003_TPI2002 = 28,  //  Region = NA, IRC 2000
		BCODE_WISC_IRC_ANSI95 = 29,  //  Region = NA, IBC 2000 & IRC 2000 ICC
		BCODE_WISC_IRC_TPI2002 = 30,  //  Region = NA, IBC 2000 & IRC 2000 ICC
		BCODE_FBC2004_TPI2002 = 31,  //  Region = NA
		BCODE_IBC2006_TPI2002 = 32,  //  Region = NA
		BCODE_IRC2006_TPI2002 = 33,  //  Region = NA
		BCODE_HUD_ANSI95 = 34,  //  Region = NA

		BCODE_HUD_TPI2002 = 35,  //  Region = NA
		BCODE_WISC_IBC2006_TPI2002 = 36,  //  Region = NA, IBC 2006
		BCODE_WISC_IRC2006_TPI2002 = 37,  //  Region = NA, IRC 2006
		BCODE_FRC2004_TPI2002 = 38,  //  Region = NA, Florida Residential Code
		BCODE_FBC2007_TPI2002 = 39,  //  Region = NA, Florida Build Code
		BCODE_FRC2007_TPI2002 = 40,  //  Region = NA, Florida Residential Code
		BCODE_IBC2009_TPI2007 = 41,  //  Region = NA, International Building Code 2009
		BCODE_IRC2009_TPI2007 = 42,  //  Region = NA, International Residential Code 2009
		BCODE_FBC2007_TPI2007 = 43,  //  Region = NA, Florida Build Code
		BCODE_FRC2007_TPI2007 = 44,  //  Region = NA, Florida Residential Code

		BCODE_HUD25DEST_ANSI95 = 45,  //  Region = NA, HUD 2.5 psf Design Ceiling Load for Detached/Semi-Detached Living Areas
		BCODE_HUD175ND_ANSI95 = 46,  //  Region = NA, HUD 1.75 psf Design Ceiling Load for Non-Living Areas and Non-Detached Living Areas
		BCODE_OHIOBC07_TPI2002 = 47,  //  Region = NA, Ohio Building Code
		BCODE_OHIORC07_TPI2002 = 48,  //  Region = NA, Ohio Residential Code
		BCODE_IBC2012_TPI2007 = 49,  //  Region = NA, International Building Code 2012
		BCODE_IRC2012_TPI2007 = 50,  //  Region = NA, International Residential Code 2012
		BCODE_FBC2010_TPI2007 = 51,  //  Region = NA, Florida Build Code
		BCODE_FRC2010_TPI2007 = 52,  //  Region = NA, Florida Residential Code
		BCODE_WISC_IBC2009_TPI2007 = 53, //  Region = NA, CSC, WI
		BCODE_OHIOBC03_TPI2002 = 54,  //  Region = NA, Ohio Building Code, 2003 NEVER USED

		BCODE_OHIORC03_TPI2002 = 55,  //  Region = NA, Ohio Residential Code, 2003 NEVER SOLD
		BCODE_MNSRC_TPI2002 = 56,  //  Region = NA, BDPS1, MN
		BCODE_OHIOBC11_TPI2007 = 57,  //  Region = NA, Ohio Building Code
		BCODE_OHIORC11_TPI2007 = 58,  //  Region = NA, Ohio Residential Code
		BCODE_HUD200ND_ANSI95 = 59,  //  Region = NA, HUD
		BCODE_FBC2013_TPI2007 = 60,  //  Region = NA, Florida Build Code
		BCODE_FRC2013_TPI2007 = 61,  //  Region = NA, Florida Residential Code
		BCODE_OHIOBC13_TPI2007 = 62,  //  Region = NA, Ohio Building Code
		BCODE_OHIORC13_TPI2007 = 63, //  Region = NA, Ohio Residential Code
		BCODE_IBC2015_TPI2014 = 64, //  Region = NA, IBC 2015

		BCODE_IRC2015_TPI2014 = 65, //  Region = NA, IRC 2015
		BCODE_MNSRC_IRC2012_TPI2007 = 66, //  Region = NA, MNSRC 2015
		BCODE_FBC2017_TPI2014 = 67, //  Region = NA, FBC 2017
		BCODE_FRC2017_TPI2014 = 68, //  Region = NA, FRC 2017
		BCODE_IBC2018_TPI2014 = 69, //  Region = NA, IBC 2018
		BCODE_IRC2018_TPI2014 = 70, //  Region = NA, IRC 2018
		BCODE_WISC_IBC2015_TPI2014 = 71, //  Region = NA, Wisc IBC 2015 and IRC 2015
		BCODE_FBC2020_TPI2014 = 72, //  Region = NA, FBC 2020
		BCODE_FRC2020_TPI2014 = 73, //  Region = NA, FRC 2020
		BCODE_IBC2021_TPI2014 = 74, //  Region = NA, IBC 2021

		BCODE_IRC2021_TPI2014 = 75, //  Region = NA, IRC 2021
		BCODE_FBC2023_TPI2014 = 76, //  Region = NA, FBC 2023
		BCODE_FRC2023_TPI2014 = 77, //  Region = NA, FRC 2023
		BCODE_IBC2024_TPI2022 = 78, //  Region = NA, IBC 2024
		BCODE_IRC2024_TPI2022 = 79, //  Region = NA, IRC 2024
		BCODE_HUD_TPI2007 = 80, //  Region = NA, HUD
		/// <summary>
		/// This is the exclusive upper bound of the United States set, not a selectable code.
		/// </summary>
		BCODE_MAX_USA = 81,

		// Canada set
		BCODE_CAN_NBCC1995 = 500,  //  Region = CAN
		BCODE_CAN_NBCC2005 = 501,  //  Region = CAN
		BCODE_CAN_NBCC2010 = 502,  //  Region = CAN
		BCODE_CAN_NBCC2015 = 503,  //  Region = CAN
		BCODE_CAN_NBCC2020 = 504,  //  Region = CAN
		/// <summary>
		/// This is the exclusive upper bound of the whole list, and of the Canadian set that starts
		/// at 500.
		/// </summary>
		BCODE_MAX = 505
	}

	/// <summary>
	/// Each value is its own bit, so options can be combined. For example, 1 | 4 = 5 means an
	/// upgraded bearing with a block. The enum carries no [Flags] attribute, so a combined value
	/// converts to the text "5" and not to a list of names.
	/// </summary>
	public enum BearingDesignOption
	{
		BRGDSNOPT_NONE = 0,
		BRGDSNOPT_UPGRADE_LBR = 1,
		BRGDSNOPT_USE_ENHANCER = 2,
		BRGDSNOPT_USE_BLOCK = 4
	}


	/// <summary>
	/// Enumeration that defines the different types of bracing.
	/// </summary>
	[Serializable]
	public enum BracingTypeFlag
	{
		//  For no bracing enum 0
		BT_NONE = 0,
		BT_NONE_WOOD = 10,
		BT_NONE_STABILIZER = 20,
		BT_NONE_TorI = 30,
		BT_NONE_ELIMINATOR = 40,
		BT_NONE_WEB_BRACE = 50,
		BT_NONE_SCAB_WEB_BRACE = 60,
		
		//  For lateral bracing enum >= 100
		BT_LATERAL = 100,
		BT_LAT_WOOD = 110,
		BT_LAT_STABILIZER = 120,
		
		// used only for load management for the top chord lateral braces
		// this can not be specified as user settings
		BT_LAT_STABILIZER_TC_ONLY = 121,

		// used only for load management for the bottom chord lateral braces
		// this can not be specified as user settings
		BT_LAT_STABILIZER_BC_ONLY = 122,

		//  For in plane bracing enum >= 200
		BT_IN_PLANE = 200,
		BT_IP_TorI = 230,
		BT_IP_T_BRACE = 231,
		BT_IP_I_BRACE = 232,
		BT_IP_ELIMINATOR = 240,
		BT_IP_ELIMINATOR_SINGLE = 241,
		BT_IP_ELIMINATOR_DOUBLE = 242,
		BT_IP_WEB_BRACE = 260,
		BT_IP_WEB_BRACE_APPLIED = 261,
		BT_IP_SCAB_WEB_BRACE = 270,
		BT_IP_SCAB_WEB_BRACE_APPLIED = 271,
		/// <summary>
		/// This value lies outside the 0 to 299 category ranges, so a test for a category by value
		/// range never matches it.
		/// </summary>
		BT_UNKNOWN = 1000,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		PERM_STABILIZER = 1001,
		PERM_STABILIZER_GABLE = 1002,
		SpecifiedBothSides = 1003,
		Standard = 1004,
		TEMP_BRACING = 1005,
		WSWEB_ELIM_DIAG = 1006,
		WSWEB_ELIM_CROSS = 1007,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		PERMANENT_LAT,
		T_AND_B,
	}

	/// <summary>
	/// Enumeration that defines the attic room options.
	/// </summary>
	[Serializable]
	public enum CEILING_STATE
	{
		CS_STIFF_CEILING = 0,
		CS_FLEXIBLE_CEILING = 1,
		CS_NO_CEILING = 2
	}

	/// <summary>
	/// Enumeration that defines the code interpretation options.
	/// </summary>
	[Serializable]
	public enum CODE_INTERPRETATION
	{
		CI_LIBERAL = 0,
		CI_MODERATE = 1,
		CI_CONSERVATIVE = 2
	}

	/// <summary>
	/// Enumeration that defines the available fabricated item types.
	/// </summary>
	[Serializable]
	public enum FabricatedItemEnum
	{
		/// <summary>
		/// Each code packs four fields: level in bits 16 and up (LevelTypeEnum value times
		/// 0x10000), profile in bits 9 to 15 (StdProfTypeEnum value times 512), truss type in bits
		/// 2 to 8 (TrussTypeEnum value times 4), and bit 0 set for a girder. For example,
		/// ROOF_HALF_SCISSOR_VALLEY is 0 + 8*512 + 3*4 = 0x100C. FABITEM_NONE and ROOF_ITEMS share
		/// the value 0, so a zero code reads as either.
		/// </summary>
		FABITEM_NONE = 0,

		// These are broken into 256 glob mask groups for icon manager usage.
		// Roof FabItems start from 0 (0x0000) and end at 255.
		ROOF_ITEMS = 0,

		// Roof End FabItems start from ROOF_ITEMS.
		// Types 121-126 are broken into 256 glob mask groups for each type for icon manager usage.
		ROOF_COMMON = ROOF_ITEMS + 0xFE00,	// 0xFE00
		ROOF_STANDARD_COMMON = ROOF_ITEMS + 512,	// 0x0200		
		ROOF_HALF_STANDARD_COMMON = ROOF_ITEMS + 1024,	// 0x0400	
		ROOF_TRUNC_STANDARD_COMMON = ROOF_ITEMS + 1536,	// 0x0600	
		ROOF_HALF_TRUNC_STANDARD_COMMON = ROOF_ITEMS + 2048,	// 0x0800	
		ROOF_DUAL_COMMON = ROOF_ITEMS + 2560,	// 0x0A00	
		ROOF_TRUNC_DUAL_COMMON = ROOF_ITEMS + 3072,	// 0x0C00	
		ROOF_SCISSOR_COMMON = ROOF_ITEMS + 3584,	// 0x0E00	
		ROOF_HALF_SCISSOR_COMMON = ROOF_ITEMS + 4096,	// 0x1000	
		ROOF_TRUNC_SCISSOR_COMMON = ROOF_ITEMS + 4608,	// 0x1200	
		ROOF_HALF_TRUNC_SCISSOR_COMMON = ROOF_ITEMS + 5120,	// 0x1400
		ROOF_BELL_COMMON = ROOF_ITEMS + 5632,	// 0x1600	
		ROOF_HALF_BELL_COMMON = ROOF_ITEMS + 6144,	// 0x1800	
		ROOF_TRUNC_BELL_COMMON = ROOF_ITEMS + 6656,	// 0x1A00	
		ROOF_HALF_TRUNC_BELL_COMMON = ROOF_ITEMS + 7168,	// 0x1C00

		ROOF_COMMON_GIRDER = ROOF_COMMON + 1,	// 0xFE01	
		ROOF_STANDARD_COMMON_GIRDER = ROOF_ITEMS + 512 + 1,	 // 0x0201	
		ROOF_HALF_STANDARD_COMMON_GIRDER = ROOF_ITEMS + 1024 + 1,	// 0x0401	
		ROOF_TRUNC_STANDARD_COMMON_GIRDER = ROOF_ITEMS + 1536 + 1,	// 0x0601	
		ROOF_HALF_TRUNC_STANDARD_COMMON_GIRDER = ROOF_ITEMS + 2048 + 1,	// 0x0801	
		ROOF_DUAL_COMMON_GIRDER = ROOF_ITEMS + 2560 + 1,	// 0x0A01	
		ROOF_TRUNC_DUAL_COMMON_GIRDER = ROOF_ITEMS + 3072 + 1,	// 0x0C01	
		ROOF_SCISSOR_COMMON_GIRDER = ROOF_ITEMS + 3584 + 1,	// 0x0E01	
		ROOF_HALF_SCISSOR_COMMON_GIRDER = ROOF_ITEMS + 4096 + 1,	// 0x1001	
		ROOF_TRUNC_SCISSOR_COMMON_GIRDER = ROOF_ITEMS + 4608 + 1,	// 0x1201	
		ROOF_HALF_TRUNC_SCISSOR_COMMON_GIRDER = ROOF_ITEMS + 5120 + 1,	// 0x1401	
		ROOF_BELL_COMMON_GIRDER = ROOF_ITEMS + 5632 + 1,	// 0x1601	
		ROOF_HALF_BELL_COMMON_GIRDER = ROOF_ITEMS + 6144 + 1,	// 0x1801	
		ROOF_TRUNC_BELL_COMMON_GIRDER = ROOF_ITEMS + 6656 + 1,	// 0x1A01	
		ROOF_HALF_TRUNC_BELL_COMMON_GIRDER = ROOF_ITEMS + 7168 + 1,	// 0x1C01	

		ROOF_REGULAR_GABLE = ROOF_ITEMS + 0xFE04,	// 0xFE04
		ROOF_STANDARD_REGULAR_GABLE = ROOF_ITEMS + 512 + 4,	// 0x0204		
		ROOF_HALF_STANDARD_REGULAR_GABLE = ROOF_ITEMS + 1024 + 4,	// 0x0404	
		ROOF_TRUNC_STANDARD_REGULAR_GABLE = ROOF_ITEMS + 1536 + 4,	// 0x0604	
		ROOF_HALF_TRUNC_STANDARD_REGULAR_GABLE = ROOF_ITEMS + 2048 + 4,	// 0x0804	
		ROOF_DUAL_REGULAR_GABLE = ROOF_ITEMS + 2560 + 4,	// 0x0A04
		ROOF_TRUNC_DUAL_REGULAR_GABLE = ROOF_ITEMS + 3072 + 4,	// 0x0C04

		ROOF_STANDARD_STRUCTGABLE = ROOF_ITEMS + 512 + 8,	// 0x0208
		ROOF_HALF_STANDARD_STRUCTGABLE = ROOF_ITEMS + 1024 + 8,	// 0x0408	
		ROOF_TRUNC_STANDARD_STRUCTGABLE = ROOF_ITEMS + 1536 + 8,	// 0x0608	
		ROOF_HALF_TRUNC_STANDARD_STRUCTGABLE = ROOF_ITEMS + 2048 + 8,	// 0x0808	
		ROOF_DUAL_STRUCTGABLE = ROOF_ITEMS + 2560 + 8,	// 0x0A08
		ROOF_TRUNC_DUAL_STRUCTGABLE = ROOF_ITEMS + 3072 + 8,	// 0x0C08

		ROOF_VALLEY = ROOF_ITEMS + 0xFE0C,	// 0xFE0C
		ROOF_STANDARD_VALLEY = ROOF_ITEMS + 512 + 0x0C,	// 0x020C		
		ROOF_HALF_STANDARD_VALLEY = ROOF_ITEMS + 1024 + 0x0C,	// 0x040C	
		ROOF_TRUNC_STANDARD_VALLEY = ROOF_ITEMS + 1536 + 0x0C,	// 0x060C	
		ROOF_HALF_TRUNC_STANDARD_VALLEY = ROOF_ITEMS + 2048 + 0x0C,	// 0x080C	
		ROOF_DUAL_VALLEY = ROOF_ITEMS + 2560 + 0x0C,	// 0x0A0C	
		ROOF_TRUNC_DUAL_VALLEY = ROOF_ITEMS + 3072 + 0x0C,	// 0x0C0C	
		ROOF_SCISSOR_VALLEY = ROOF_ITEMS + 3584 + 0x0C,	// 0x0E0C
		ROOF_HALF_SCISSOR_VALLEY = ROOF_ITEMS + 4096 + 0x0C,	// 0x100C	
		ROOF_TRUNC_SCISSOR_VALLEY = ROOF_ITEMS + 4608 + 0x0C,	// 0x120C	
		ROOF_HALF_TRUNC_SCISSOR_VALLEY = ROOF_ITEMS + 5120 + 0x0C,	// 0x140C	
		ROOF_BELL_VALLEY = ROOF_ITEMS + 5632 + 0x0C,	// 0x160C	
		ROOF_HALF_BELL_VALLEY = ROOF_ITEMS + 6144 + 0x0C,	// 0x180C	
		ROOF_TRUNC_BELL_VALLEY = ROOF_ITEMS + 6656 + 0x0C,	// 0x1A0C	
		ROOF_HALF_TRUNC_BELL_VALLEY = ROOF_ITEMS + 7168 + 0x0C,	// 0x1C0C

		ROOF_ROOF_RAFTER = ROOF_ITEMS + 0xFE18,	// 0xFE18
		ROOF_ROOF_RAFTER_GIRDER = ROOF_ITEMS + 0xFE18 + 1,	// 0xFE19
		ROOF_CEIL_RAFTER = ROOF_ROOF_RAFTER + 4,	// 0xFE1C
		ROOF_CEIL_RAFTER_GIRDER = ROOF_CEIL_RAFTER + 1,	// 0xFE1D
		ROOF_JACK_RAFTER = ROOF_ITEMS + 0xFE14,	// 0xFE14
		ROOF_JACK_RAFTER_GIRDER = ROOF_JACK_RAFTER + 1, // 0xFE15
		
		/// <summary>
		/// 0x20 is TT_OPEN_JACK (8) times 4. The half-scissor forms add 3072 to the half-standard
		/// value: 0x0420 + 3072 = 0x1020, which is profile 8 (PROFILE_HALF_SCISSOR) times 512 plus
		/// 0x20.
		/// </summary>
		ROOF_OPEN_JACK = ROOF_ITEMS + 0xFE20,	// 0xFE20
		ROOF_HALF_STANDARD_OPEN_JACK = ROOF_ITEMS + 0x0420,		// 0x0420
		ROOF_HALF_SCISSOR_OPEN_JACK = ROOF_ITEMS + 0x0420 + 3072,	// 0x1020
		ROOF_OPEN_JACK_GIRDER = ROOF_OPEN_JACK + 1,	// 0xFE21
		ROOF_HALF_STANDARD_OPEN_JACK_GIRDER = ROOF_HALF_STANDARD_OPEN_JACK + 1,	// 0x0421
		ROOF_HALF_SCISSOR_OPEN_JACK_GIRDER = ROOF_HALF_SCISSOR_OPEN_JACK + 1,	// 0x1021
		
		ROOF_CLOSED_JACK = ROOF_ITEMS + 0xFE24,	// 0xFE24
		ROOF_HALF_STANDARD_CLOSED_JACK = ROOF_ITEMS + 1024 + 0x24,	// 0x0424
		ROOF_HALF_TRUNC_STANDARD_CLOSED_JACK = ROOF_ITEMS + 2048 + 0x24,	// 0x0824
		/// <summary>
		/// 3072 and 5120 move the value from a half-standard profile group to the matching
		/// half-scissor or half-bell group. For example, 0x0824 + 3072 = 0x1424, and 0x1400 is
		/// PROFILE_HALF_TRUNC_SCISSOR (10) times 512.
		/// </summary>
		ROOF_HALF_SCISSOR_CLOSED_JACK = ROOF_HALF_STANDARD_CLOSED_JACK + 3072,	// 0x1024
		ROOF_HALF_TRUNC_SCISSOR_CLOSED_JACK = ROOF_HALF_TRUNC_STANDARD_CLOSED_JACK + 3072,	// 0x1424
		ROOF_HALF_BELL_CLOSED_JACK = ROOF_HALF_STANDARD_CLOSED_JACK + 5120,	// 0x1824
		ROOF_HALF_TRUNC_BELL_CLOSED_JACK = ROOF_HALF_TRUNC_STANDARD_CLOSED_JACK + 5120,	// 0x1C24

		ROOF_CLOSED_JACK_GIRDER = ROOF_CLOSED_JACK + 1,	// 0xFE25
		ROOF_HALF_STANDARD_CLOSED_JACK_GIRDER = ROOF_HALF_STANDARD_CLOSED_JACK + 1,	// 0x0425
		ROOF_HALF_TRUNC_STANDARD_CLOSED_JACK_GIRDER = ROOF_HALF_TRUNC_STANDARD_CLOSED_JACK + 1,	// 0x0825
		ROOF_HALF_SCISSOR_CLOSED_JACK_GIRDER = ROOF_HALF_STANDARD_CLOSED_JACK_GIRDER + 3072,	// 0x1025
		ROOF_HALF_TRUNC_SCISSOR_CLOSED_JACK_GIRDER = ROOF_HALF_TRUNC_STANDARD_CLOSED_JACK_GIRDER + 3072,	// 0x1425
		ROOF_HALF_BELL_CLOSED_JACK_GIRDER = ROOF_HALF_STANDARD_CLOSED_JACK_GIRDER + 5120,	// 0x1825
		ROOF_HALF_TRUNC_BELL_CLOSED_JACK_GIRDER = ROOF_HALF_TRUNC_STANDARD_CLOSED_JACK_GIRDER + 5120,	// 0x1C25

		/// <summary>
		/// 0x38 is TT_PARTIAL_JACK (14) times 4.
		/// </summary>
		ROOF_PARTIAL_JACK = ROOF_ITEMS + 0xFE38,	// 0xFE38
		ROOF_HALF_STANDARD_PARTIAL_JACK = ROOF_ITEMS + 1024 + 0x38,	// 0x0438
		ROOF_HALF_TRUNC_STANDARD_PARTIAL_JACK = ROOF_ITEMS + 2048 + 0x38,	// 0x0838
		ROOF_HALF_TRUNC_BELL_PARTIAL_JACK = ROOF_HALF_TRUNC_STANDARD_PARTIAL_JACK + 5120,	// 0x1C38

		ROOF_PARTIAL_JACK_GIRDER = ROOF_PARTIAL_JACK + 1,	// 0xFE39
		ROOF_HALF_STANDARD_PARTIAL_JACK_GIRDER = ROOF_HALF_STANDARD_PARTIAL_JACK + 1,	// 0x0439
		ROOF_HALF_TRUNC_STANDARD_PARTIAL_JACK_GIRDER = ROOF_HALF_TRUNC_STANDARD_PARTIAL_JACK + 1,	// 0x0839
		ROOF_HALF_TRUNC_SCISSOR_PARTIAL_JACK_GIRDER = ROOF_HALF_TRUNC_STANDARD_PARTIAL_JACK_GIRDER + 3072,	// 0x1439

		// Floor FabItems start from FLOOR_ITEMS.
		FLOOR_ITEMS = 0x10000,
		FLOOR_COMMON = FLOOR_ITEMS + 0xFE00,	// 0x1FE00
		FLOOR_STANDARD_COMMON = FLOOR_ITEMS + 512,	// 0x10200		
		FLOOR_COMMON_GIRDER = FLOOR_COMMON + 1,	// 0x1FE01	
		FLOOR_STANDARD_COMMON_GIRDER = FLOOR_ITEMS + 512 + 1,	 // 0x10201	
		
		FLOOR_REGULAR_GABLE = FLOOR_ITEMS + 0xFE04,	// 0x1FE04
		FLOOR_STANDARD_REGULAR_GABLE = FLOOR_ITEMS + 512 + 4,	// 0x10204		

		FLOOR_BEAM = FLOOR_ITEMS + 0xFE1C,
		FLOOR_BEAM_GIRDER = FLOOR_ITEMS + 0xFE1C + 1,

		// Attic FabItems start from ATTIC_ITEMS.
		ATTIC_ITEMS = 0x20000,
		ATTIC_COMMON = ATTIC_ITEMS + 0xFE00,	// 0x2FE00
		ATTIC_STANDARD_COMMON = ATTIC_ITEMS + 512,	// 0x20200		
		ATTIC_COMMON_GIRDER = ATTIC_COMMON + 1,	// 0x2FE01	
		ATTIC_STANDARD_COMMON_GIRDER = ATTIC_ITEMS + 512 + 1,	// 0x20201	

		// Panel FabItems start from PANEL_ITEMS.
		PANEL_ITEMS = 0x30000,
		/// <summary>
		/// 0x50 and 0x54 are TT_WALLPANEL (20) and TT_POST (21) times 4, in the PROFILE_UNKNOWN
		/// group of level PANEL (3).
		/// </summary>
		PANEL_WALLPANEL = PANEL_ITEMS + 0xFE50,		// 0x3FE50
		PANEL_POST = PANEL_ITEMS + 0xFE54,			// 0x3FE54
    };

	[Serializable]
	public enum FastenerApplicationEnum
	{
		Default = 0,
		PlyToPly = 1,
		Scabs = 2,
		Bracing = 3,
		BearingBlocks = 4,
		LumberRepairs = 5,
		PlywoodRepairs = 6,
		TopChords = 7,
		BottomChords = 8,
		Webs = 9,
		/// <summary>
		/// This is the count of uses, not a use, and it can size arrays indexed by this enum.
		/// </summary>
		Max = 10,
	}

	[Serializable]
	public enum FloorTrussTypeEnum
	{
		/// <summary>
		/// The values are implicit and follow declaration order, starting at 0. Because the enum is
		/// serializable, new members go at the end so that stored values keep their meaning.
		/// </summary>
		Wood,
		Posi,
	}

	[Serializable]
	public enum FromDirectionEnum
	{
		Left,
		Right,
	}

	[Serializable]
	public enum GripFactorType
	{
		TrussLevel,
		MemberLevel,
		Point85,
		One
	}

	[Serializable]
	public enum GussetRepairEnum
	{
		/// <summary>
		/// No member has the value 0, so a default or uninitialized value is not a named option.
		/// </summary>
		CheckGrainDirection = 1,
		IncrementMaterial = 2,
		DoubleLayer = 3
	}				// Refine For Repair

	/// <summary>
	/// Enumeration that defines the available heel design moments.
	/// </summary>
	[Serializable]
	public enum HeelDesignMoment
	{
		HEEL_MOM_BASIC = 0,
		HEEL_MOM_USE_MINIMUM = 1,
		HEEL_MOM_STRESSED_VOLUME = 2,
		HEEL_MOM_TPI_30_PERCENT = 3,
		/// <summary>
		/// This is the count of moment options, not an option.
		/// </summary>
		HEEL_MOM_MAX = 4
	}

	public interface ICrossStreamSerialization
	{
		void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data);

		void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data);
	}

	public delegate void InvalidationHandlerDelegate();

	public enum JointLabelOptions
	{
		Numbers,
		Letters
	}

	/// <summary>
	/// Enumeration that defines the available levels for Free Boards.
	/// </summary>
	[Serializable]
	public enum LevelTypeEnum
	{
		ROOF = 0,
		FLOOR,
		ATTIC,
		PANEL,

		/// <summary>
		/// This is the count of levels (4), not a level. Each level's value is also the high word
		/// of its FabricatedItemEnum codes.
		/// </summary>
		MAX_LEVEL
	};

	public enum LoadRemovalType
	{
		REMOVE_MAINTENANCE = 0,
		REMOVE_SNOW = 1,
		REMOVE_NONE = 2,
	}

	public enum LoadcaseSelectionOptions
	{
		/// <summary>
		/// The display names come from localized resources, so the text shown can differ by
		/// language, while the numeric value stays fixed.
		/// </summary>
		[LocDisplayName(IntegrationInterfacesString.LoadcaseSelectionOptions_None)]
		None = 0,
		[LocDisplayName(IntegrationInterfacesString.LoadcaseSelectionOptions_FirstLoadcaseOnly)]
		FirstLoadcaseOnly = 1,
		[LocDisplayName(IntegrationInterfacesString.LoadcaseSelectionOptions_AllLoadcases)]
		AllLoadcases = 2
	}		// F83435

	/// <summary>
	/// Each value is a single bit, so a template combines several fields. All nine set together
	/// give 511.
	/// </summary>
	public enum MemberLabelTemplateOptions
	{
		Internal_Label = 1,
		External_Label = 2,
		Size = 4,
		Depth = 8,
		Thickness = 16,
		Species = 32,
		Grade = 64,
		Treatment = 128,
		Length = 256
	}			// F80190

	public enum MemberLabelingOptions
	{
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingOptions_LABEL_WITHOUT_SIZE)]
		LABEL_WITHOUT_SIZE = 0,
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingOptions_LABEL_WITH_SIZE)]
		LABEL_WITH_SIZE = 1,
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingOptions_LABEL_SIZE_ONLY)]
		LABEL_SIZE_ONLY = 2,
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingOptions_LABEL_NONE)]
		LABEL_NONE = 3,
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingOptions_LABEL_CUSTOM)]
		LABEL_CUSTOM = 4
	}		// F80190

	public enum MemberLabelingType
	{
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingType_LABEL_JT_TO_JT)]
		LABEL_JT_TO_JT = 0,
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingType_LABEL_LEFT_TO_RIGHT)]
		LABEL_LEFT_TO_RIGHT = 1,
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingType_LABEL_DUPLICATES)]
		LABEL_DUPLICATES = 2,
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingType_LABEL_INTERNAL)]
		LABEL_INTERNAL = 3,
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingType_LABEL_USE_SAVED)]
		LABEL_USE_SAVED = 4,
		[LocDisplayName(IntegrationInterfacesString.MemberLabelingType_LABEL_DUPLICATES_L_TO_R)]
		LABEL_DUPLICATES_L_TO_R = 5

	}		// F78541


	/// <summary>
	/// Enumeration that defines the available rep stress increasing status.
	/// </summary>
	[Serializable]
	public enum RepStressIncreasingStatusEnum
	{
		/// <summary>
		/// Only the two user values record an explicit choice. SET_BY_PROGRAM leaves the decision
		/// to the program.
		/// </summary>
		SET_BY_PROGRAM = 0,        //  According to the truss joint that the repetitive member attaches to, the program will set the status.
		USER_TURN_ON_REP_STRESS_INCREASE_CHBX = 1,        //  User turns on the rep stress increase check box from the member dialog.
		USER_TURN_OFF_REP_STRESS_INCREASE_CHBX = 2        //  User turns off the rep stress increase check box from the member dialog.
	};

	public enum SpliceAlgorithmEnum
	{
		//F27476 Modified for two algorithms	
		ENDTOEND = 0,
		OUTSIDEIN
	}

	/// <summary>
	/// Enumeration that defines the available options for the end to end algorithm.
	/// </summary>
	public enum SpliceStartEndEnum
	{
		TOPEND = 0,
		BOTTOMEND,
		LEFTEND,
		RIGHTEND,
		HEELEND,
		NONHEELEND
	}

	public enum SpliceTrussTypeEnum
	{
		ALL = 0,
		GIRDER,
		REGULAR
	}

	/// <summary>
	/// Enumeration that defines the profile types.
	/// NOTE This enumeration must match the CCSBTrussProfile::TProfileType.
	/// </summary>
	[Serializable]
	public enum StdProfTypeEnum
	{
		/// <summary>
		/// 127 is the largest value that fits the 7-bit profile field of FabricatedItemEnum. It
		/// lies outside the count given by NUM_STANDARD_PROFILES.
		/// </summary>
		PROFILE_UNKNOWN = 127,
		PROFILE_NONE = 0,
		PROFILE_STANDARD = 1,
		PROFILE_HALF_STANDARD = 2,
		PROFILE_TRUNC_STANDARD = 3,
		PROFILE_HALF_TRUNC_STANDARD = 4,
		PROFILE_DUAL = 5,
		PROFILE_TRUNC_DUAL = 6,
		PROFILE_SCISSOR = 7,
		PROFILE_HALF_SCISSOR = 8,
		PROFILE_TRUNC_SCISSOR = 9,
		PROFILE_HALF_TRUNC_SCISSOR = 10,
		PROFILE_BELL = 11,
		PROFILE_HALF_BELL = 12,
		PROFILE_TRUNC_BELL = 13,
		PROFILE_HALF_TRUNC_BELL = 14,
		PROFILE_ROOF_RAFTER = 15,
		PROFILE_CEIL_RAFTER = 16,
		PROFILE_ATTIC = 17,
		/// <summary>
		/// This is the count of profiles 0 to 17, not a profile, so it can size arrays indexed by
		/// profile.
		/// </summary>
		NUM_STANDARD_PROFILES = 18
	};

	/// <summary>
	/// Enumeration that defines the available sides that a truss can be trimmed from.
	/// </summary>
	[Serializable]
	public enum TrimmableEndEnum
	{
		None = 0,
		LeftEndOnly = 1,
		RightEndOnly = 2,
		/// <summary>
		/// LeftEndOnly | RightEndOnly = BothEnds, so a bit test finds each end.
		/// </summary>
		BothEnds = 3,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		Top,
		Bottom,
	}

	[Serializable]
	public enum TrussDesignConnectionStatusEnum
	{
		/// <summary>
		/// The values other than Unknown are separate bits: 1, 2, 4 and 8.
		/// </summary>
		Unknown = 0,					// This should only be here to help in the fact there is no migration data
										//  It can also be used where a workspace has been migrated from V10 but
										//  the truss has not been fully designed yet.
										// If all the truss designs in the workspace are of this type the about V10 produced workspace
		NeverConnected = 1,				// This is a designed truss that it was designed outside the connected layout
										//  and you have never been connected some of the parts in the design may not be present
										//  as it must wait until you are connected to finalize this design.
		Disconnected = 2,				// This is a design that has been Disconnected from the layout
										//  it has had its truss equipment removed so it could be used outside the layout
										//  environment.
		ConnectedLayout = 4,			// This is a design that has been connected to the layout.  It has been designed
										//  in both modes This was designed inside the layout inside the layout context.
										//  any changes will be added to the layout free boards.
		Removed = 8
	}

	/// <summary>
	/// Enumeration that defines the truss types.
	/// </summary>
	[Serializable]
	public enum TrussTypeEnum
	{
		TT_COMMON = 0,
		TT_REGULAR_GABLE,
		TT_STRUCTGABLE,

		TT_VALLEY,

		TT_LOUVERED_GABLE,

		TT_JACK_RAFTER,

		TT_ROOF_RAFTER,
		TT_CEILING_RAFTER,

		TT_OPEN_JACK,

		TT_CLOSED_JACK,
		TT_TRUNC_OPEN_JACK,
		TT_TRUNC_CLOSED_JACK,

		TT_OPEN_CORNER_JACK,
		TT_CLOSED_CORNER_JACK,

		TT_PARTIAL_JACK,
		TT_TRUNC_PARTIAL_JACK,
		TT_PARTIAL_CORNER_JACK,

		TT_DANISH_HIP,
		TT_PIGGYBACK,

		TT_EMPTY,

		TT_WALLPANEL,
		TT_POST,

		/// <summary>
		/// Here an explicit value is set instead of the next value in order. Every member after it
		/// counts on from 18.
		/// </summary>
		NUM_TRUSS_TYPES = 18,

		/// <summary>
		/// The attic values start again at 0, so each attic value equals a roof value
		/// (TT_ATTIC_NORMAL_WOOD == TT_COMMON). A value alone cannot tell them apart, and
		/// converting one of these values to a name may give either name.
		/// </summary>
		TT_ATTIC_NORMAL_WOOD = 0,
		TT_ATTIC_NORMAL_CONCRETE,
		TT_ATTIC_TOPHAT_NORMAL_WOOD,
		TT_ATTIC_TOPHAT_NORMAL_CONCRETE,

		TT_ATTIC_SPLIT_WOOD, //Split attics with ceiling split at roof peak and attic opening on the wall
		TT_ATTIC_SPLIT_CONCRETE,
		TT_ATTIC_TOPHAT_SPLIT_WOOD,
		TT_ATTIC_TOPHAT_SPLIT_CONCRETE,

		TT_ATTIC_SPARE8,
		TT_ATTIC_SPARE9,
		TT_ATTIC_SPARE10,
		TT_ATTIC_SPARE11,
		TT_ATTIC_SPARE12,
		TT_ATTIC_SPARE13,
		TT_ATTIC_SPARE14,
		TT_ATTIC_SPARE15,
		TT_ATTIC_SPARE16,
		TT_ATTIC_SPARE17,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		Regular = 22,
		// Part 189's names (the North American truss helper), each a new value after the ones above. (Unknown lies below every truss type.)
		FLAT,
		FiftyCutligToRidge,
		FlatBottomTruss,
		GableItemType1,
		GableItemType2,
		GableItemType3,
		GableItemType4,
		HIP,
		Hip,
		HipJack,
		Hood,
		Unknown = -1,
	};

	public enum UseAPlates
	{
		AsInInventory,
		Always,
		Never
	}

	[Serializable]
	public enum UseTPlates
	{
		AsInInventory,
		IfRequired,
		Always,
		Never
	}

	/// <summary>
	/// Enumeration that defines the User Levels.
	/// </summary>
	public enum UserLevel
	{
		//NOTE - never change these values
		Standard = 0x0000,			// 0000 0000 0000 0000

		// The following correspond to User Level enums in Registration Setup
		// do not change values for these enums, 
		// the registration dialog compares the selected enum
		// value against the authorization code security bits which needs to be consistent in the values of the enum
		Advanced = 127,				// 0x7F	// 0000 0000 0111 1111
		Expert = 255,				// 0xFF	// 0000 0000 1111 1111
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		Beginner = 256,
		// Read by the engineering defaults (part 086) under these names.
		Administrator,
		CustomerSupport,
	}

	[Serializable]
	[Flags]
	public enum UserOverhangOption
	{
		/// <summary>
		/// TopChordBearing and BottomChordBearing are bits 32 and 64, not the OR of other members.
		/// </summary>
		None = 0,
		Use = 1,
		NoSelect = Use << 1,
		TopChord = Use << 2,
		BottomChord = Use << 3,
		Bearing = Use << 4,

		TopChordBearing = Use << 5,
		BottomChordBearing = Use << 6,

		// This is a mask
		TopBottomBearing = TopChord | BottomChord | Bearing
	}

	public enum eDisplayDialogOptions
	{
		DisplayDefault = 0,
		DisplayAbsolute,
		DisplayRelative
	}

}
