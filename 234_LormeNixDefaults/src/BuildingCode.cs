using System;

namespace LormeNix.Defaults
{


	/// <summary>
	/// Specifies the building code in design standards.
	/// </summary>
	[Serializable]
	public enum BuildingCode
	{
		/// <summary>Unidentified building code</summary>
		UNIDENTIFIED = -1,

		// IBC Building Codes
		/// <summary>IBC 2000 building code.</summary>
		IBC2000 = 0,
		/// <summary>IBC 2003 building code.</summary>
		IBC2003 = 1,
		/// <summary>IBC 2006 building code.</summary>
		IBC2006 = 2,
		/// <summary>IBC 2009 building code.</summary>
		IBC2009 = 3,
		/// <summary>IBC 2012 building code.</summary>
		IBC2012 = 4,
		/// <summary>IBC 2015 building code.</summary>
		IBC2015 = 5,
		/// <summary>IBC 2018 building code.</summary>
		IBC2018 = 6,

		// IRC Building Codes
		/// <summary>IRC 2000 building code.</summary>
		IRC2000 = 10,
		/// <summary>IRC 2003 building code.</summary>
		IRC2003 = 11,
		/// <summary>IRC 2006 building code.</summary>
		IRC2006 = 12,
		/// <summary>IRC 2009 building code.</summary>
		IRC2009 = 13,
		/// <summary>IRC 2012 building code.</summary>
		IRC2012 = 14,
		/// <summary>IRC 2015 building code.</summary>
		IRC2015 = 15,
		/// <summary>IRC 2018 building code.</summary>
		IRC2018 = 16,

		// FBC Building Codes
		/// <summary>FBC 2001 Building code</summary>
		FBC2001 = 20,
		/// <summary>FBC 2004 Building code</summary>
		FBC2004 = 21,
		/// <summary>FBC 2007 Building code</summary>
		FBC2007 = 22,
		/// <summary>FBC 2010 Building code</summary>
		FBC2010 = 23,
		/// <summary>FBC 2013 Building code</summary>
		FBC2013 = 24,
		/// <summary>FBC 2017 Building code</summary>
		FBC2017 = 25,

		// FRC Building Codes
		/// <summary>FRC 2004 Building code</summary>
		FRC2004 = 30,
		/// <summary>FRC 2007 Building code</summary>
		FRC2007 = 31,
		/// <summary>FRC 2010 Building code</summary>
		FRC2010 = 32,
		/// <summary>FRC 2013 Building code</summary>
		FRC2013 = 33,
		/// <summary>FRC 2017 Building code</summary>
		FRC2017 = 34,

		// UBC Building Codes
		/// <summary>UBC Building code</summary>
		UBC = 40,
		/// <summary>UBC 94 Building code</summary>
		UBC94 = 41,
		/// <summary>UBC 97 Building code</summary>
		UBC97 = 42,

		// WISC Building Codes
		/// <summary>WISC Building code</summary>
		WISC = 50,
		/// <summary>WISC IRC Building code</summary>
		WISC_IRC = 51,
		/// <summary>WISC IBC Building code</summary>
		WISC_IBC = 52,
		/// <summary>WISC IRC 2006 Building code</summary>
		WISC_IRC2006 = 53,
		/// <summary>WISC IBC 2006 Building code</summary>
		WISC_IBC2006 = 54,
		/// <summary>WISC IBC 2009 Building code</summary>
		WISC_IBC2009 = 55,
		/// <summary>WISC IBC 2015 Building code</summary>
		WISC_IBC2015 = 56,

		// OBC Building Codes
		/// <summary>Ohio IBC 2003</summary>
		OBC_IBC03 = 60,
		/// <summary>Ohio IRC 2003</summary>
		ORC_IRC03 = 61,

		// Other
		/// <summary>BOCA</summary>
		BOCA = 70,
		/// <summary>Southern Florida Building code</summary>
		SFBC = 71,
		/// <summary>Standard Building code</summary>
		SBC = 72,
		/// <summary>Fresno Building code</summary>
		FRESNO = 73,
		/// <summary>MNSRC Building code</summary>
		MNSRC = 74,
		/// <summary>HUD Building code</summary>
		HUD = 75,
		/// <summary>HUD 25 deflection</summary>
		HUD25DEST = 76,
		/// <summary>HUD 175 No Danger</summary>
		HUD175ND = 77,
		/// <summary>Ohio BC 2007</summary>
		OHIOBC07 = 78,
		/// <summary>Ohio RC 2007</summary>
		OHIORC07 = 79,
		/// <summary>Ohio BC 2011</summary>
		OHIOBC11 = 80,
		/// <summary>Ohio RC 2011</summary>
		OHIORC11 = 81,
		/// <summary>HUD 200 No Danger</summary>
		HUD200ND = 82,
		/// <summary>Ohio BC 2013</summary>
		OHIOBC13 = 83,
		/// <summary>Ohio RC 2013</summary>
		OHIORC13 = 84,
		/// <summary>MNSRC IRC 2012 Building code</summary>
		MNSRC_IRC2012 = 85,
		/// <summary>FBC 2020 building code</summary>
		FBC2020 = 86,
		/// <summary>FRC 2020 building code</summary>
		FRC2020 = 87,
		/// <summary>IBC 2021 building code</summary>
		IBC2021 = 88,
		/// <summary>IRC 2021 building code</summary>
		IRC2021 = 89,

		// NBCC Building Codes
		/// <summary>NBCC 1995 building code</summary>
		NBCC1995 = 100,
		/// <summary>NBCC 2005 building code</summary>
		NBCC2005 = 101,
		/// <summary>NBCC 2010 building code</summary>
		NBCC2010 = 102,
		/// <summary>NBCC 2015 building code</summary>
		NBCC2015 = 103,
		/// <summary>NBCC 2020 building code</summary>
		NBCC2020 = 104,

		// International Building Codes
		/// <summary>Australia Standards AS</summary>
		AS = 200,
		/// <summary>New Zealand codes</summary>
		NZ = 201,
		// Read by the North American building codes (part 226) under these names.
		IBC2024,
		IRC2024,
		FBC2023,
		FRC2023,
		NBCC2025,
		HUD_2024_IRC,
		ASCE_710_16,
		ASCE_722_16,
		ASCE_722_22,
		AS_NZS,
		BCBC_2018_ADP2,
		BC_ASCE93_WIND,
		BC_ASCE95_WIND,
		BC_CNBC,
		BC_NBC,
		BC_SBC,
		BC_SBC97,
		BC_UBC94,
		BC_UBC97,
		BDPZ_Building_Structures_GESTAN_1998_2005,
		BUILDING_CODE_FBC2022,
		BUILDING_CODE_NBC2023,
		BUILDING_CODE_SBC2025,
		Brazilian_2014,
		Building_Code_FBC_2026,
		Building_Code_FRC_2026,
		CAN_WIND_PRESSURE_CORR,
		CAN_WIND_PRESSURE_CORR_2021,
		CNR_GENERAL09,
		CNR_IRC1994,
		CNR_IRC1995,
		CNR_IRC1996,
		CNR_IRC1997,
		CNR_IRC1998,
		CNR_IRC1999,
		Columbia_2016,
		Ecuador_2019,
		FBC_RESIDENTIAL2004Supplement,
		FBC_RESIDENTIAL2007,
		FBC_RESIDENTIAL2010,
		FBC_RESIDENTIAL2014,
		FBC_RESIDENTIAL2020,
		FLB2014_HVHZ_2012_ADP2,
		FLB2014_HVHZ_2012_OBC_PS1_ADP2,
		FLB2014_NC_2012_ADP2,
		FLB2014_NC_2012_OBC_PS1_ADP2,
		FLB2020_HVHZ_2012_ADP2,
		FLB2020_HVHZ_2012_OBC_PS1_ADP2,
		FLB2020_NC_2012_ADP2,
		FLB2020_NC_2012_OBC_PS1_ADP2,
		FLB2023_HVHZ_2020_ADP2,
		FLB2023_HVHZ_2020_OBC_PS1_ADP2,
		FLB2023_NC_2020_ADP2,
		FLB2023_NC_2020_OBC_PS1_ADP2,
		FLB2026_HVHZ_2023_ADP2,
		FLB2026_HVHZ_2023_OBC_PS1_ADP2,
		FLB2026_NC_2023_ADP2,
		FLB2026_NC_2023_OBC_PS1_ADP2,
		HUD2009,
		IBC2003Amended1,
		IBC2003Amended2,
		IBC2003Amended3,
		IBC2006Amended1,
		IBC2006Amended2,
		IBC2006Amended3,
		IBC2006Amended4,
		IBC2009Amended1,
		IBC2009Amended2,
		IBC2009Amended3,
		IBC2009Amended4,
		IBC2009Amended5,
		IBC2012Amended1,
		IBC2015Amended1,
		IBC_2012_OBC_ADP1,
		ICC_NBCC3,
		IRC_1000_9_11_2006,
		IRC_500_1_3_2011,
		International_Residential2004,
		International_Residential2009,
		Mexico_MAT2015,
		Mexico_MAT2024,
		NBCC_CCMC,
		NBCC_MWFRS,
		NBC_CNR_GENERAL,
		NBC_IRC1999,
		NBC_IRC1999_ON,
		NBC_IRC2005,
		NBC_IRC2005121307,
		NBC_IRC2005121307_AB,
		NBC_IRC2005121307_BC,
		NBC_IRC2005121307_ON,
		NBC_IRC2005121307_SK,
		NBC_IRC2010,
		NBC_IRC2015,
		NC_2012,
		NC_2012_OBC_ADP1,
		NZBC1983_NCS2001,
		NZBC2011_NCS2015,
		NZBC_B1,
		Panama_2014,
		QC2015,
		Raleigh_Durham_RALEIGH,
		SBC_GENERAL,
		SBC_GENERAL09,
		UBC_GENERAL,
		UBC_GENERAL09,
		UBC_GENERAL12,
		UBC_GENERAL2000,
		WIND_PRESSURE_CORR,
		WIND_PRESSURE_CORR_2021,
		YB_2018,
		// Read by the North American building codes (part 226) under these names.
		NBCC2017,
		ASCE_7_2010,
		ASCE_7_2022,
		// Read by the truss defaults (part 276) under these names.
		BuildingCode_TwoThousandTenAlberta,
		// Read by the engineering defaults (part 086) under these names.
		NBC_94_ONT_SupA,
		NBC_94_QUE,
		BLDG_TJI_FLOOR_06_OTHER,
		BLDG_TJI_FLOOR_06_LIVING,
		BLDG_TJI_FLOOR_03_OTHER,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		FlRoofFramingIFRC2002,
		FlRoofFramingIFRC2010,
		IbcEnv2Apa040,
		IbcEnv3Apa040,
		IbcEnv2Apa077,
		IbcEnv3Apa077,
		IbcEnv2Apa093,
		IbcEnv3Apa093,
	}
}
