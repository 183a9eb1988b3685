using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	#region Enum Classes

	#region AdditionalEndVerticalPlyCount

	/// <summary>
	/// Counts of extra end-vertical plies. The numeric values equal the counts, so a cast to int
	/// gives the number of plies.
	/// </summary>
	public enum AdditionalEndVerticalPlyCount
	{
		/// <summary>
		/// Zero is hidden under the Design configuration, so there the smallest count offered is
		/// One.
		/// </summary>
		[LocDisplayName(Strings.ID.STRParapetCount_Zero)]
		[DynamicBrowsableConfigAttribute(~LormeNix.Settings.Configuration.Design)]
		Zero = 0,
		[LocDisplayName(Strings.ID.STRParapetCount_One)]
		One = 1,
		[LocDisplayName(Strings.ID.STRParapetCount_Two)]
		Two = 2,
		[LocDisplayName(Strings.ID.STRParapetCount_Three)]
		Three = 3,
		[LocDisplayName(Strings.ID.STRParapetCount_Four)]
		Four = 4,
		[LocDisplayName(Strings.ID.STRParapetCount_Five)]
		Five = 5,
		// Read by the truss display properties (part 318) under these names.
		None,
	};
	#endregion

	#region AdditionalVerticalStyleType
	public enum AdditionalVerticalStyleType
	{
		[LocDisplayName(Strings.ID.STRAdditionalVerticalStyleType_Full)]
		Full = 0,
		[LocDisplayName(Strings.ID.STRAdditionalVerticalStyleType_Overlap)]
		Overlap = 1,
		// Read by the truss display properties (part 318) under these names.
		None,
		Segmented,
		Web,
	};
	#endregion

	#region BottomChordAutoProfile
	/// <summary>
	/// No explicit values, so members number 0 to 3 in order; inserting one shifts every later
	/// stored value.
	/// </summary>
	public enum BottomChordAutoProfile
	{
		/// <summary>
		/// Follow ceiling planes
		/// </summary>
		[LocDisplayName(Strings.ID.STRpnlChordEndDetailAutoProfile_BottomChordAutoProfile_FollowCeilingPlanes)]
		FollowCeilingPlanes,
		[LocDisplayName(Strings.ID.STRpnlChordEndDetailAutoProfile_BottomChordAutoProfile_FlatFromLeftBearing)]
		FlatFromLeftBearing,
		/// <summary>
		/// Disabled
		/// </summary>
		[LocDisplayName(Strings.ID.STRpnlChordEndDetailAutoProfile_BottomChordAutoProfile_Disabled)]
		Disabled,
		/// <summary>
		/// Undefined
		/// </summary>
		[LocDisplayName(Strings.ID.STRpnlChordEndDetailAutoProfile_BottomChordAutoProfile_Undefined)]
		Undefined,
		// Part 088's framing templates: the bottom chord along the planes the template gives, the
		// job's own profile method; its name for the standard profile (along the ceiling planes).
		UsePlanes = 4,
		JobProfileMethod = 5,
	}
	#endregion

	#region BottomChordEndDetailTypes
    /// <summary>
    /// Values 0 to 4 differ from TopChordEndDetailTypes, where Custom is 2 and None is 3; convert
    /// between them by name, not by casting.
    /// </summary>
    public enum BottomChordEndDetailTypes
    {
		[LocDisplayName(Strings.ID.STRBottomChordEndDetailTypes_LedgerPocket)]
        LedgerPocket = 0,
		/// <summary>
		/// CutOut is hidden under the Design configuration.
		/// </summary>
		[LocDisplayName(Strings.ID.STRBottomChordEndDetailTypes_CutOut)]
        [DynamicBrowsableConfig( ~LormeNix.Settings.Configuration.Design )]
        CutOut = 1,
		[LocDisplayName( Strings.ID.STRBottomChordEndDetailTypes_LegDown )]
        LegDown = 2,
        [LocDisplayName( Strings.ID.STRRoofEndDetailTypes_Custom )]
        Custom = 3,
		[LocDisplayName(Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_None)]
        None = 4,
    }
	#endregion

	#region TopChordAutoProfile
	/// <summary>
	/// Values skip 1, so Disabled is 3 and Undefined is 4; keep these numbers to stay compatible
	/// with stored data.
	/// </summary>
	public enum TopChordAutoProfile
	{
		[LocDisplayName(Strings.ID.STRpnlChordEndDetailAutoProfile_TopChordAutoProfile_FillRoofSpace)]
		FillRoofSpace = 0,
		[LocDisplayName(Strings.ID.STRpnlChordEndDetailAutoProfile_TopChordAutoProfile_UnderAllValleys)]
		UnderAllValleys = 2,
		/// <summary>
		/// Reuses the bottom chord display strings for Disabled and Undefined, so both enums show
		/// the same text.
		/// </summary>
		[LocDisplayName(Strings.ID.STRpnlChordEndDetailAutoProfile_BottomChordAutoProfile_Disabled)]
		Disabled = 3,
		/// <summary>
		/// Undefined
		/// </summary>
		[LocDisplayName(Strings.ID.STRpnlChordEndDetailAutoProfile_BottomChordAutoProfile_Undefined)]
		Undefined,
		// Part 088's framing templates: the top chord along the planes given as they are, the job's
		// own profile method, the chord set down; its name for the profile from the roof planes.
		UsePlanesAsGiven = 5,
		JobProfileMethod = 6,
		SetDown = 7,
		// Part 088's gable framing: no top chord profile (the sprockets take theirs from their ends);
		// its outlooker set's gable truss: the top chord kept to the vertical its ends give.
		Vertical = 8,
	}
	#endregion

	#region TopChordEndDetailTypes
	public enum TopChordEndDetailTypes
	{
		/// <summary>
		/// LedgerPocket and CutOut are both hidden under Design, leaving only Custom and None
		/// there.
		/// </summary>
		[LocDisplayName(Strings.ID.STRBottomChordEndDetailTypes_LedgerPocket)]
		[DynamicBrowsableConfig( ~LormeNix.Settings.Configuration.Design )]
		LedgerPocket = 0,
		[LocDisplayName(Strings.ID.STRBottomChordEndDetailTypes_CutOut)]
		[DynamicBrowsableConfig( ~LormeNix.Settings.Configuration.Design )]
		CutOut = 1,
		[LocDisplayName( Strings.ID.STRRoofEndDetailTypes_Custom )]
		Custom = 2,
		[LocDisplayName(Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_None)]
		None = 3
	}
	#endregion

    #region CaliforniaExtensionBevelingMethods

    public enum CaliforniaExtensionBevelingMethods
    {
        [LocDisplayName(Strings.ID.STRpnlPanel_CaliforniaExtensionBevelingMethod_ConsiderPlyNumber)]
		ConsiderPly = 0,
		[LocDisplayName(Strings.ID.STRpnlPanel_CaliforniaExtensionBevelingMethod_DoNotConsiderPlyNumber)]
		DoNotConsiderPly = 1
    }
    #endregion

    #region EndVerticalPlyCount

    /// <summary>
    /// Starts at One with no Zero member, so default(EndVerticalPlyCount) is 0 and matches no named
    /// value.
    /// </summary>
    public enum EndVerticalPlyCount
	{
		[LocDisplayName(Strings.ID.STRParapetCount_One)]
		One = 1,
		[LocDisplayName(Strings.ID.STRParapetCount_Two)]
		Two = 2,
		[LocDisplayName(Strings.ID.STRParapetCount_Three)]
		Three = 3,
		[LocDisplayName(Strings.ID.STRParapetCount_Four)]
		Four = 4,
		[LocDisplayName(Strings.ID.STRParapetCount_Five)]
		Five = 5
	};
	#endregion

    #region HalfProfileClassification

    public enum HalfProfileClassification
	{
		[LocDisplayName(Strings.ID.STRHalfProfileClassification_Auto)]
		Auto = 0,
		[LocDisplayName(Strings.ID.STRHalfProfileClassification_HalfTruss)]
		HalfTruss = 1
    };

    #endregion


    #region LegDownDetailTypes

    /// <summary>
    /// Values are stored by number; add new members at the end rather than renumbering.
    /// </summary>
    public enum HeelDetailTypes 
	{
		[LocDisplayName(Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_Auto)]
		Auto = 0,
		[LocDisplayName(Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_OffsetEndVertical)]
        OffsetEndVertical = 1,
		/// <summary>
		/// Reuses the bottom chord LegDown display string.
		/// </summary>
		[LocDisplayName( Strings.ID.STRBottomChordEndDetailTypes_LegDown )]
        LegDown = 2,
		[LocDisplayName(Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_Wedge)]
        Wedge = 3,
		[LocDisplayName( Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_PartialTCSlider )]
        PartialTCSlider = 4,
		[LocDisplayName( Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_FullTCSlider )]
        FullTCSlider = 5,
		[LocDisplayName( Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_PartialBCSlider )]
        PartialBCSlider = 6,
		[LocDisplayName( Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_FullBCSlider )]
        FullBCSlider = 7,
		[LocDisplayName( Strings.ID.STRRoofEndDetailTypes_Custom )]
        Custom = 8,
		[LocDisplayName(Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_None)]
        None = 9,
		[LocDisplayName( Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_BoxGutterWithWeb )]
        BoxGutterWithWeb = 10,
		[LocDisplayName(Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_FullTopWebSlider)]
		FullTopWebSlider = 11,
		[LocDisplayName(Strings.ID.STRpnlLegDownEndDetail_HeelDetailTypes_FullBottomWebSlider)]
		FullBottomWebSlider = 12,
		// Read by the truss display properties (part 318) under these names.
		PitchChange,
	}

	#endregion

	#region InfillMethods

	public enum InfillMethods
	{
		/// <summary>
		/// Typical: send fully defined block to Generic Setdown
		/// </summary>
		[LocDisplayName( Strings.ID.STRInfillMethods_GenericSetdown )]
		GenericSetdown = 0,
		/// <summary>
		/// Lay-in: send specified pieces of block to gable so the block can be removed and re-established
		/// </summary>
		[LocDisplayName( Strings.ID.STRInfillMethods_LayInGable )]
		LayInGable = 1,
	};
	#endregion

	#region LayinGableDefiningEdge
	public enum LayinGableDefiningEdge
	{
        /// <summary>
		/// Use Top Face
        /// </summary>
		[LocDisplayName(Strings.ID.STRLayinGableDefiningEdge_StyleTopAndBottomY)]
        TopFace = 0,
        /// <summary>
		/// Use Bottom Face
        /// </summary>
		[LocDisplayName(Strings.ID.STRLayinGableDefiningEdge_StyleBottomFaceYTopLine)]
        BottomFace = 1
	}
	#endregion

    #region LegMethod

    public enum LegMethod
    {
		[LocDisplayName( Strings.ID.STRpnlLegDownEndDetail_LegMethod_Fabricated )]
        Fabricated = 0,
		[LocDisplayName( Strings.ID.STRpnlLegDownEndDetail_LegMethod_FieldFrame )]
        FieldFrame = 1
    }
    #endregion

    #region LinkType

    /// <summary>
    /// No display names, so these members are not shown as picker choices the way the other lists
    /// are.
    /// </summary>
    public enum LinkType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Volumetric:  OverlapLink
        /// </summary>
        VolumetricOverlapLink = 1,
        /// <summary>
        /// PlanView:  OverlapLink
        /// </summary>
        PlanViewOverlapLink = 2,
        /// <summary>
        /// Flush Link
        /// </summary>
        FlushLink = 3,
        // Read by the truss display properties (part 318) under these names.
        Flat,
    }
    #endregion

    #region MechZoneUsage

    /// <summary>
    /// Defines the ways in which a MechZoneData can be used.
    /// </summary>
    [System.Flags]
    public enum MechZoneUsage
    {
        /// <summary>
        /// Not defined yet.  As this
        /// is zero based it will be the first value in an object's entity data
        /// unless it is set after initialization in code.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// A mechanicalBracePlanZone would use this
        /// </summary>
        PlanView = 1,
        /// <summary>
        /// A mechanical brace would use this
        /// </summary>
        TrussView = 2,
        /// <summary>
        /// Flags enum: each value is a separate bit so usages can be combined, for example PlanView
        /// | TrussView = 3. New members need the next power of two, 16.
        /// </summary>
        TrussElevationInput = 4,
        /// <summary>
        /// A mechanical brace that happens to be beyond the buildable area can use this
        /// </summary>
        TrussElevationHiddenLocation = 8
    }

    #endregion

    #region MemberOrientationType

    public enum MemberOrientationType
    {
		[LocDisplayName(Strings.ID.STRMemberOrientationType_Square)]
		Square = 0,
		[LocDisplayName(Strings.ID.STRMemberOrientationType_Plumb)]
        Plumb = 1,
        // Read by the truss display properties (part 318) under these names.
        OnEdge,
        Offset,
        HorizontalBottomChordEnd,
    };

    #endregion

    #region NonEndVerticalHeelTypes

    public enum NonEndVerticalHeelTypes
    {
		[LocDisplayNameAttribute( Strings.ID.STRNonEndVerticalHeelTypes_Standard )]
        Standard = 0,
		[LocDisplayNameAttribute( Strings.ID.STRNonEndVerticalHeelTypes_Girder )]
        Girder = 1,
		[LocDisplayNameAttribute( Strings.ID.STRNonEndVerticalHeelTypes_Birdsmouth )]
        Birdsmouth = 2,
		[LocDisplayNameAttribute( Strings.ID.STRNonEndVerticalHeelTypes_TaperCut )]
        TaperCut = 3,
		[LocDisplayNameAttribute( Strings.ID.STRNonEndVerticalHeelTypes_ButterflyCut )]
        ButterflyCut = 4
    };
    #endregion

    #region OffsetFromDetailTypes
    public enum OffsetFromDetailTypes
    {
        /// <summary>
        /// Chord Bevel Start End
        /// </summary>
		[LocDisplayName(Strings.ID.STROffsetFromDetailTypes_Chord_Bevel_Start)]
        BevelStart = 0,
		/// <summary>
		/// Chord Bevel End
		/// </summary>
		[LocDisplayName(Strings.ID.STROffsetFromDetailTypes_Chord_Bevel_End)]
        BevelEnd = 1,
		/// <summary>
		/// Ledger
		/// </summary>
		[LocDisplayName( Strings.ID.STROffsetFromDetailTypes_Ledger )]
        Ledger = 2
    };
    #endregion

    #region OutlookerSizes
    /// <summary>
    /// OS_CUSTOM = 5 must stay after the fixed sizes.
    /// </summary>
    public enum OutlookerSizes
    {
		[LocDisplayName(Strings.ID.STROutlookerSizes_2x4)]
        OS2X4 = 0,
		[LocDisplayName(Strings.ID.STROutlookerSizes_2x6)]
        OS2X6 = 1,
		[LocDisplayName(Strings.ID.STROutlookerSizes_2x8)]
        OS2X8 = 2,
		[LocDisplayName(Strings.ID.STROutlookerSizes_2x10)]
        OS2X10 = 3,
		[LocDisplayName(Strings.ID.STROutlookerSizes_2x12)]
        OS2X12 = 4,
        [LocDisplayName(Strings.ID.STROutlookerSizes_Custom)]
        OS_CUSTOM = 5        
    }
    #endregion

    #region OverhangEndDetailTypes
    /// <summary>
    /// SquareIn shows only under the Digital or Amb configuration, and DoubleCut only under Tekla,
    /// SCL or MSD.
    /// </summary>
    public enum OverhangEndDetailTypes
    {
		[LocDisplayName(Strings.ID.STROverhangEndDetailTypes_Square)]
        Square = 0,
		[LocDisplayName(Strings.ID.STROverhangEndDetailTypes_Plumb)]
        Plumb = 1,
		[LocDisplayName(Strings.ID.STROverhangEndDetailTypes_Level)]
        Level = 2,
        /// <summary>
        /// Square In
        /// </summary>
		[LocDisplayName(Strings.ID.STROverhangEndDetailTypes_SquareIn)]
        [DynamicBrowsableConfig( LormeNix.Settings.Configuration.Digital | LormeNix.Settings.Configuration.Amb )]
        SquareIn = 3,
        /// <summary>
        /// Double Cut
        /// </summary>
		[LocDisplayName(Strings.ID.STROverhangEndDetailTypes_DoubleCut)]
        [DynamicBrowsableConfig( LormeNix.Settings.Configuration.Tekla |
                                 LormeNix.Settings.Configuration.SCL |
								 LormeNix.Settings.Configuration.MSD )]
        DoubleCut = 4,
        [LocDisplayName( Strings.ID.STRRoofEndDetailTypes_Custom )]
        Custom = 5,
        // Read by the truss display properties (part 318) under these names.
        AdvanceSquareEnd,
    };
    #endregion

    #region ParapetCount

    public enum ParapetCount
	{
		[LocDisplayName(Strings.ID.STRParapetCount_Zero)]
		Zero = 0,
		[LocDisplayName(Strings.ID.STRParapetCount_One)]
		One = 1,
		[LocDisplayName (Strings.ID.STRParapetCount_Two)]
		Two = 2,
		[LocDisplayName( Strings.ID.STRParapetCount_Three )]
		Three = 3,
		[LocDisplayName( Strings.ID.STRParapetCount_Four )]
		Four = 4,
		[LocDisplayName( Strings.ID.STRParapetCount_Five )]
		Five = 5
	};
	#endregion

	#region ParapetVerticalsCount

	/// <summary>
	/// Mirrors ParapetCount value for value, so the two can be cast into each other.
	/// </summary>
	public enum ParapetVerticalsCount
	{
		[LocDisplayName(Strings.ID.STRParapetCount_Zero)]
		Zero = 0,
		[LocDisplayName(Strings.ID.STRParapetCount_One)]
		One = 1,
		[LocDisplayNameAttribute (Strings.ID.STRParapetCount_Two)]
		Two = 2,
		[LocDisplayName( Strings.ID.STRParapetCount_Three )]
		Three = 3,
		[LocDisplayName( Strings.ID.STRParapetCount_Four )]
		Four = 4,
		[LocDisplayName( Strings.ID.STRParapetCount_Five )]
		Five = 5
	};
	#endregion

	#region PosiStrutRoofEndDetailTypes

	public enum PosiStrutRoofEndDetailTypes
	{
		[LocDisplayName( Strings.ID.STRRoofEndDetailTypes_NoRibbon )]
		NoRibbon = 0,
		[LocDisplayName( Strings.ID.STRRoofEndDetailTypes_HasRibbon )]
		Ribbon = 1,
		[LocDisplayName( Strings.ID.STRRoofEndDetailTypes_FireCut )]
		FireCut = 2,
		[LocDisplayName( Strings.ID.STRRoofEndDetailTypes_BoxGutterParapet )]
		BoxGutterParapet = 3
	}
	#endregion

	#region RafterEndDetailTypes

	/// <summary>
	/// Numbering differs from OverhangEndDetailTypes, where Plumb is 1 and Level is 2, even though
	/// the display strings are shared.
	/// </summary>
	public enum RafterEndDetailTypes
	{
		[LocDisplayName( Strings.ID.STROverhangEndDetailTypes_Plumb )]
        Plumb = 0,
		[LocDisplayName( Strings.ID.STROverhangEndDetailTypes_Level )]
        Level = 1,
		[LocDisplayName( Strings.ID.STROverhangEndDetailTypes_Angle )]
        Angle = 2
	}
	#endregion

	#region RibbonPlacementTypes
	public enum RibbonPlacementTypes
	{
		[LocDisplayName( Strings.ID.STRRibbonPlacementTypes_Top )]
		Top = 0,
		[LocDisplayName( Strings.ID.STRRibbonPlacementTypes_Bottom )]
		Bottom = 1
	}
	#endregion

	#region RoofMemberSpacingOrientationType

	public enum RoofMemberSpacingOrientationType
	{
		[LocDisplayName( Strings.ID.STRRoofMemberSpacingOrientationType_Plan )]
		Plan = 0,
		[LocDisplayName( Strings.ID.STRRoofMemberSpacingOrientationType_RoofSlope )]
		RoofSlope = 1
	};
	#endregion

	#region SetdownType

	/// <summary>
	/// Implicit values 0 to 2 follow declaration order.
	/// </summary>
	public enum SetdownType
	{
		[LocDisplayName( Strings.ID.STRSetdownType_StandardSetdown )]
		StandardSetdown,
		[LocDisplayName( Strings.ID.STRSetdownType_SetdownFirstTruss )]
		SetdownFirstTruss,
		[LocDisplayName( Strings.ID.STRSetdownType_SpecifiedSetback )]
		SpecifiedSetback,
		// Read by the truss display properties (part 318) under these names.
		UseGlobalSetting,
	};
	#endregion

	#region ShapeClass

	/// <summary>
	/// Values are not contiguous: ValleyRafter is 62 and ParapetAttachment is 61. Range checks or
	/// array indexing by value would fail, so pick new numbers that avoid these.
	/// </summary>
	public enum ShapeClass
	{
		[LocDisplayName( Strings.ID.STRShapeClass_Standard )]
		Standard								= 0,
		[LocDisplayName( Strings.ID.STRShapeClass_Rafter )]
		Rafter									= 1,
		[LocDisplayName( Strings.ID.STRShapeClass_PosiRoof )]
		PosiRoof								= 2,
		[LocDisplayName( Strings.ID.STRShapeClass_CeilingJoist )]
		CeilingJoist							= 3,
		[LocDisplayName( Strings.ID.STRShapeClass_HangingBeam )]
		HangingBeam								= 4,
		[LocDisplayName( Strings.ID.STRShapeClass_Detail )]
		Detail									= 5,
		[LocDisplayName( Strings.ID.STRShapeClass_ValleyRafter)]
		ValleyRafter							= 62,
		[LocDisplayName( Strings.ID.STRShapeClass_ParapetAttachement )]
		ParapetAttachment						= 61,
		// A shape the truss keeps as it was entered (part 202 does not rebuild it from its planes).
		StaticShape								= 63,
		// Part 088: no desired shape (a fill-gap decides), a verge's gable truss, a flat roof truss.
		NonTruss								= 64,
		Gable									= 65,
		FlatTruss								= 66
	};
	#endregion

    #region TrussBuildFailure

    /// <summary>
    /// Undefined = 0 is the default, which means no specific reason has been recorded.
    /// </summary>
    public enum TrussBuildFailure
    {
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_Undefined)]
        Undefined = 0,

        /// <summary>
        /// Truss has no Top Chord.
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_NoTopChord)]
        NoTopChord       = 1,

        /// <summary>
        /// Truss Has No bottom chord
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_NoBottomChord)]
        NoBottomChord    = 2,

        /// <summary>
        /// Truss first Top and Bottom Chords do not intersect
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_NoIntersectionOfFirstTopAndBottomChords)]
        NoIntersectionOfFirstTopAndBottomChords = 3,

        /// <summary>
        /// Truss Last Top and Bottom Chords do not intersect
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_NoIntersectionOfLastTopAndBottomChords)]
        NoIntersectionOfLastTopAndBottomChords = 4,

        /// <summary>
        /// First and Last bottom chord segment lines are equal - Endlines in parallel
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_IdenticalLeftAndRightEndLineEquations)]
        IdenticalLeftAndRightEndLineEquations = 5,

        /// <summary>
        /// Unable to identify top chord segment
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIdentifyTopChordSegment)]
        UnableToIdentifyTopChordSegment = 6,

        /// <summary>
        /// Unable to identify bottom chord segment
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIdentifyBottomChordSegment)]
        UnableToIdentifyBottomChordSegment = 7,

        /// <summary>
        /// Unable to identify left top chord End
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIdentifyLeftTopChordEnd)]
        UnableToIdentifyLeftTopChordEnd = 8,

        /// <summary>
        /// Unable to identify right top chord End
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIdentifyRightTopChordEnd)]
        UnableToIdentifyRightTopChordEnd = 9,

        /// <summary>
        /// Unable to identify left bottom chord End
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIdentifyLeftBottomChordEnd)]
        UnableToIdentifyLeftBottomChordEnd = 10,

        /// <summary>
        /// Unable to identify right bottom chord End
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIdentifyRightBottomChordEnd)]
        UnableToIdentifyRightBottomChordEnd = 11,

        /// <summary>
        /// Truss has invalid top chord Length
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_InvalidTopChordLength)]
        InvalidTopChordLength = 12,

        /// <summary>
        /// Truss has invalid bottom chord length
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_InvalidBottomChordLength)]
        InvalidBottomChordLength = 13,

        /// <summary>
        /// The Top Chord Points of the truss shape cannot be calculated
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToCalculateTopChordPoints)]
        UnableToCalculateTopChordPoints = 14,

        /// <summary>
        /// The Bottom Chord Points of the truss shape cannot be calculated
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToCalculateBottomChordPoints)]
        UnableToCalculateBottomChordPoints = 15,

		/// <summary>
		/// InvalidTopChordEnds and InvalidBottomChordEnds carry no summary; only their display
		/// strings describe them.
		/// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_InvalidTopChordEnds)]
        InvalidTopChordEnds = 16,

		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_InvalidBottomChordEnds)]
        InvalidBottomChordEnds = 17,

        /// <summary>
        /// Generic unable to identify truss lines error
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIdentifyTrussLines)]
        UnableToIdentifyTrussLines = 18,

        /// <summary>
        /// Unable to identify truss setdown
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIdentifySetdown)]
        UnableToIdentifySetdown = 19,

        /// <summary>
        /// Unable to identify truss left and right heels
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIdentifyHeels)]
        UnableToIdentifyHeels = 20,

        /// <summary>
        /// Unable to adjust Top and Bottom Chord end points
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToAdjustEndPoints)]
        UnableToAdjustEndPoints = 21,

        /// <summary>
        /// Unable to identify planes and points
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIdentifyPlanesAndPoints)]
        UnableToIdentifyPlanesAndPoints = 22,

        /// <summary>
        /// Start or End having 0 or "NaN" values
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_InvalidTopChordPoints)]
        InvalidTopChordPoints = 23,

        /// <summary>
        /// Start or End having 0 or "NaN" values
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_InvalidBottomChordPoints)]
        InvalidBottomChordPoints = 24,

        /// <summary>
        /// Unable to calculate the first points
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIntersectFirstTopAndBottomChordSegments)]
        UnableToIntersectFirstTopAndBottomChordSegments = 25,

        /// <summary>
        /// Unable to calculate the last points
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToIntersectLastTopAndBottomChordSegments)]
        UnableToIntersectLastTopAndBottomChordSegments = 26,

        /// <summary>
        /// Unable to calculate projected point
        /// </summary>
		[LocDisplayName(Strings.ID.STRpnlTrussBuildFailure_UnableToProjectTopChordPointToBottomChord)]
        UnableToProjectTopChordPointToBottomChord = 27
    }
    #endregion

    #endregion
}
