using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Defaults.Interfaces.Desinfo
{
	#region CommonAssemblyLocationCode
	
	/// <summary>
	/// Strongback placement modes; each value matches the value of the same position in
	/// CommonStrongbackLocEnum, so the two convert by integer cast and must be kept in step.
	/// </summary>
	public enum CommonAssemblyLocationCode
	{
		NoStrongbacks				=0,
		InsideOut					=1,  //INSIDE_OUT_EVEN_SPACING,
		OutsideIn					=2,  //OUTSIDE_IN_EVEN_SPACING,
		FromLeft					=3,  //FROM_LEFT_EVEN_SPACING,
		FromRight					=4,  //FROM_RIGHT_EVEN_SPACING,
		EvenSpacing					=5,  //EVEN_SPACING,
		ChaseCenter					=6,  //SINGLE_VERT_AT_CHASE_CENTER,
		ChaseVertWebs				=7,  //SINGLE_VERT_BETWEEN_CHASE_WEBS,
		CenterSpan					=8,  //SINGLE_VERT_AT_CENTER_SPAN,
		UserLocations				=9,  //USER_LOCATIONS,
        ChaseVertWebsIn				=10, //VERT_BETWEEN_CHASE_WEBS_IN_CHASE
	}

	#endregion
	
	#region CommonStrongBackLocation
	
	/// <summary>
	/// Identifies the locations of strongbacks on top or bottom chords
	/// </summary>
	[Serializable]	
	public enum CommonStrongBackLocation
	{
		/// <summary>
		/// Negative values are not chord positions: they record that a strongback could not sit on
		/// a chord.
		/// </summary>
		NoRoomBetweenChords = -2,
		OverlapWeb = -1, 
		BottomChord = 0, 
		TopChord = 1
	}
	
	#endregion

    #region CommonStrongbackLocationEnum

	/// <summary>
	/// CommonStrongbackLocEnum is a const enum that is used to 
	/// commonly define strongback locations throughout lormenix software.
	/// </summary>
	[Serializable]
	public enum CommonStrongbackLocEnum
	{
		/// <summary>
		/// Same numbering as CommonAssemblyLocationCode; adding or renumbering a member here needs
		/// the same change there.
		/// </summary>
		STBK_NONE					 = 0,
		STBK_INSIDE_OUT				 = 1,
		STBK_OUTSIDE_IN				 = 2,
		STBK_FROM_LEFT				 = 3,
		STBK_FROM_RIGHT				 = 4,
		STBK_EVEN					 = 5,
		STBK_AT_CHASE_CENTER		 = 6,
		STBK_AT_CHASE_VERT			 = 7,
		STBK_AT_CENTER_SPAN			 = 8,
		STBK_AT_USER_LOCATIONS		 = 9,
		STBK_AT_CHASE_VERT_IN	     = 10,
	}

	#endregion
}
