using System;

namespace LormeNix.Defaults
{

	/// <summary>
	/// Loading standard type.
	/// </summary>
	[Serializable]
	public enum LoadingStandardType
	{
		///<summary> Old standards. </summary>
		SNOW_OLD_STANDARDS = 0,
		///<summary> ASCE 7 98 </summary>
		SNOW_ASCE_98 = 1,
		///<summary> ASCE 7 02 </summary>
		SNOW_ASCE_02 = 2,
		///<summary> ASCE 7 05 </summary>
		SNOW_ASCE_05 = 3,
		///<summary> ASCE 7 10 </summary>
		SNOW_ASCE_10 = 4,
		///<summary> ASCE 7 16 </summary>
		SNOW_ASCE_16 = 5,
		// Read by the North American building codes (part 226) under these names.
		SNOW_ASCE_22,
		OBC_1997_ruling,
		NbcCnad2005,
		OBC_2006,
		NBCC_2010,
		OBC_2012,
		// Read by the truss defaults (part 276) under these names.
		LST_GENERAL,
		LST_ASCE_PART_1,
		LST_ASCE_PART_2,
		LST_ASCE_PART_3,
	}
}
