namespace LormeNix.Loading
{
    /// <summary>
    /// LoadCaseComponent is mostly a refactoring of from the old code.
    /// Mainly, this removes the old "IBC" cases which wasn't taking their weight.
	/// This also adds some wind cases for supporting Secondary (vertical plane)
	/// and Secondary_LT (lateral truss) wind cases.  These correspond to ASCE secondary
	/// wind cases.  
    /// </summary>
    public enum LoadCaseComponent : int
    {
        /// <summary>
		/// Dead (or permanent loads that act on the structure)
        /// </summary>
        Dead = 0, 

		/// <summary>
		/// Roof Construction worker live load
		/// </summary>
        RoofConstruction = 1,

		/// <summary>
		/// Floor live load on roof
		/// </summary>
        FloorLive = 2,

        /// <summary>
        /// Roof live on roof
        /// </summary>
        RoofLive = 3,

		/// <summary>
		/// Balanced snow load
		/// </summary>
        Snow_Balanced = 4, 

		/// <summary>
		/// Unbalanced snow load with snow on the north side of reference (X-Axis) side of the truss
		/// </summary>
        Snow_Unbalanced_PlanNorth = 5, 

		/// <summary>
		/// Unbalanced snow load with snow on the south side of reference (X-Axis) side of the truss
		/// </summary>
        Snow_Unbalanced_PlanSouth = 6,

		/// <summary>
		/// Unbalanced snow load with snow on the east side of reference (X-Axis) side of the truss
		/// </summary>
        Snow_Unbalanced_PlanEast = 7, 

		/// <summary>
		/// Unbalanced snow load with snow on the west side of reference (X-Axis) side of the truss
		/// </summary>
        Snow_Unbalanced_PlanWest = 8, 

		/// <summary>
		/// Snow overhang load
		/// </summary>
        Snow_Overhang = 9,

		/// <summary>
		/// Deprecated snow load
		/// </summary>
        Snow_Balanced_Obstructed = 12,

		/// <summary>
		/// Deprecated snow load
		/// </summary>
        Snow_Obstructed  = 13, 

		/// <summary>
		/// Snow drifting load
		/// </summary>
        Snow_Drift = 14,

		/// <summary>
		/// Seismic load
		/// </summary>
        Seismic = 22,

		/// <summary>
		/// Member weight load
		/// </summary>
		MemberWeight = 23,
        /// <summary>
        /// The roof space live load
        /// </summary>
        RoofSpaceLive = 25,
        /// <summary>
        /// Contributed live load based on the area loading (in addition to design live)
        /// </summary>
        LiveContributedArea = 27,
        /// <summary>
        /// These two have no description. Their numbers follow on from 27, and 26 is unused.
        /// </summary>
        HoistLive = 28,
        DeadFutureAllowance = 29,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanNorth_Pos = 50,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanNorth_Neg = 51,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanSouth_Pos = 52,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanSouth_Neg = 53,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanEast_Pos = 54,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanEast_Neg = 55,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanWest_Pos = 56,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanWest_Neg = 57,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanNorthEast_Pos = 58,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanNorthEast_Neg = 59,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanNorthWest_Pos = 60,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanNorthWest_Neg = 61,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanSouthEast_Pos = 62,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanSouthEast_Neg = 63,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanSouthWest_Pos = 64,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Primary_PlanSouthWest_Neg = 65,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanNorth_Neg = 66,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanNorth_Pos = 71,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanSouth_Pos = 72,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanSouth_Neg = 73,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanEast_Pos = 74,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanEast_Neg = 75,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanWest_Pos = 76,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanWest_Neg = 77,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanNorthEast_Pos = 78,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanNorthEast_Neg = 79,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanNorthWest_Pos = 80,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanNorthWest_Neg = 81,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanSouthEast_Pos = 82,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanSouthEast_Neg = 83,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind positive, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanSouthWest_Pos = 84,

		/// <summary>
		/// Reference (X-Axis) is the top chord, wind negative, perpendicular to that chord.
		/// </summary>
        Wind_Internal_PlanSouthWest_Neg = 85,

		/// <summary>
		/// Wind Secondary envelope positive (e.g. for component and cladding)
		/// </summary>
        Wind_Secondary_Envelope_Pos = 67,

		/// <summary>
		/// Wind Secondary envelope negative (e.g. for component and cladding)
		/// </summary>
        Wind_Secondary_Envelope_Neg = 68,

		/// <summary>
		/// Wind Secondary Lateral Truss envelope positive - applies to the reference end of the lateral truss.
		/// </summary>
        Wind_Secondary_LT_Envelope_Pos = 69,

		/// <summary>
		/// Wind Secondary Lateral Truss envelope negative - applies to the reference end of the lateral truss.
		/// </summary>
        Wind_Secondary_LT_Envelope_Neg = 70,

        /// <summary>
        /// Generic load type
        /// </summary>
        Generic = 122,
        /// <summary>
        /// Additional user load type
        /// </summary>
        Additional = 123,
        /// <summary>
        /// The office area live load
        /// </summary>
        OfficeSafeLiveLoad = 124,

        /// <summary>
        /// Deprecated - previously used when performing an IBC live load design
        /// </summary>
        IBCLoad = 125,

        /// <summary>
        /// External wind load type
        /// </summary>
        ExternalWind = 126,
        /// <summary>
        /// Internal wind load type
        /// </summary>
        InternalWind = 127,
        /// <summary>
        /// Drag load type
        /// </summary>
        DragLoad = 128,
        /// <summary>
        /// Moving live load discovered while attempting to find this 
        /// in TWS.
        /// </summary>
        RoofMovingLiveLoad = 129,

        /// <summary>
        /// External tornado load type
        /// </summary>
        ExternalTornado = 130,
        /// <summary>
        /// Internal tornado load type
        /// </summary>
        InternalTornado = 131,
        /// <summary>
        /// The tornado primary block mirrors the wind primary block at 50 to 65, offset by 82 and
        /// with the same direction order.
        /// </summary>
        Tornado_Primary_PlanNorth_Pos = 132,
        Tornado_Primary_PlanNorth_Neg = 133,
        Tornado_Primary_PlanSouth_Pos = 134,
        Tornado_Primary_PlanSouth_Neg = 135,
        Tornado_Primary_PlanEast_Pos = 136,
        Tornado_Primary_PlanEast_Neg = 137,
        Tornado_Primary_PlanWest_Pos = 138,
        Tornado_Primary_PlanWest_Neg = 139,
        Tornado_Primary_PlanNorthEast_Pos = 140,
        Tornado_Primary_PlanNorthEast_Neg = 141,
        Tornado_Primary_PlanNorthWest_Pos = 142,
        Tornado_Primary_PlanNorthWest_Neg = 143,
        Tornado_Primary_PlanSouthEast_Pos = 144,
        Tornado_Primary_PlanSouthEast_Neg = 145,
        Tornado_Primary_PlanSouthWest_Pos = 146,
        Tornado_Primary_PlanSouthWest_Neg = 147,
        /// <summary>
        /// As with the wind internal members, North lists Neg before Pos: 148 and 149.
        /// </summary>
        Tornado_Internal_PlanNorth_Neg = 148,
        Tornado_Internal_PlanNorth_Pos = 149,
        Tornado_Internal_PlanSouth_Pos = 150,
        Tornado_Internal_PlanSouth_Neg = 151,
        Tornado_Internal_PlanEast_Pos = 152,
        Tornado_Internal_PlanEast_Neg = 153,
        Tornado_Internal_PlanWest_Pos = 154,
        Tornado_Internal_PlanWest_Neg = 155,
        Tornado_Internal_PlanNorthEast_Pos = 156,
        Tornado_Internal_PlanNorthEast_Neg = 157,
        Tornado_Internal_PlanNorthWest_Pos = 158,
        Tornado_Internal_PlanNorthWest_Neg = 159,
        Tornado_Internal_PlanSouthEast_Pos = 160,
        Tornado_Internal_PlanSouthEast_Neg = 161,
        Tornado_Internal_PlanSouthWest_Pos = 162,
        /// <summary>
        /// The block ends at 163, and the secondary tornado values continue from 164.
        /// </summary>
        Tornado_Internal_PlanSouthWest_Neg = 163,
        /// <summary>
        /// Tornado Secondary envelope positive (e.g. for component and cladding)
        /// </summary>
        Tornado_Secondary_Envelope_Pos = 164,

        /// <summary>
        /// Tornado Secondary envelope negative (e.g. for component and cladding)
        /// </summary>
        Tornado_Secondary_Envelope_Neg = 165,

        /// <summary>
        /// Tornado Secondary Lateral Truss envelope positive - applies to the reference end of the lateral truss.
        /// </summary>
        Tornado_Secondary_LT_Envelope_Pos = 166,

        /// <summary>
        /// Tornado Secondary Lateral Truss envelope negative - applies to the reference end of the lateral truss.
        /// </summary>
        Tornado_Secondary_LT_Envelope_Neg = 167,
        /// <summary>
        /// The components of a reaction that the single member design engine (part 184) reports by
        /// the load type of the member's loads.
        /// </summary>
        Live = 200,
        Snow,
        Construction,
        Wind,
        WindSuction,
        Maintenance,
        Platform,
        Rain,
        Infection,
        Fluid,
        Soil,
        Thermal,
        EarthQuakeX,
        EarthQuakeZ,
        Vertical,
        WindParallel,
        WindCombination,
        WindSuctionParallel,
        WindSuctionCombination,
        WindParallelCross,
        WindCombinationCross,
        WindSuctionParallelCross,
        WindSuctionCombinationCross,
        EarthquakeXParallel,
        EarthquakeXCombination,
        EarthquakeZParallel,
        EarthquakeZCombination,
        Unassigned,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        DeadLoad = Dead,
        lcNone = 228,
        SnowUnbalanced = 229,
        SnowSlipperyUnbalanced = 230,
        SnowDrought = 231,
        SnowOther = 232,
        AtticFloorLoadCase = 233,
        Custom = 234,
        CustomHorizontal1Bottom = 235,
        CustomHorizontal1Top = 236,
        CustomHorizontal2Bottom = 237,
        CustomHorizontal2Top = 238,
        CustomHorizontal3Bottom = 239,
        CustomHorizontal3Top = 240,
        CustomHorizontal4Bottom = 241,
        CustomHorizontal4Top = 242,
        CustomHorizontal5Bottom = 243,
        CustomHorizontal5Top = 244,
        CustomHorizontal6Bottom = 245,
        CustomHorizontal6Top = 246,
        CustomHorizontal7Bottom = 247,
        CustomHorizontal7Top = 248,
        CustomHorizontal8Bottom = 249,
        CustomHorizontal8Top = 250,
        CustomVertical1Bottom = 251,
        CustomVertical1Top = 252,
        CustomVertical2Bottom = 253,
        CustomVertical2Top = 254,
        CustomVertical3Bottom = 255,
        CustomVertical3Top = 256,
        CustomVertical4Bottom = 257,
        CustomVertical4Top = 258,
        CustomVertical5Bottom = 259,
        CustomVertical5Top = 260,
        CustomVertical6Bottom = 261,
        CustomVertical6Top = 262,
        CustomVertical7Bottom = 263,
        CustomVertical7Top = 264,
        CustomVertical8Bottom = 265,
        CustomVertical8Top = 266,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Unspecified = 267,
    }
}
