using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>How the chain of stud dimensions is measured.</summary>
    public enum ChainStudsDimension
    {
        None,
        Left,
        Right,
        Center,
        Centers,
        Edges,
        Opening,
        CenterToOpenings,
        ScissorsLeft
    }

    /// <summary>Where a header's height is dimensioned to; none dimensions none.</summary>
    public enum AutoDimHeaderHeight
    {
        None,
        topOfHeader,
    }

    /// <summary>What an opening's dimensions measure.</summary>
    public enum OpeningDimension
    {
        Member,
        Rough,
        RoughOpeningGeometry,
        ContainedRoughOpeningDim,
        SlopedAndNonSlopedPieces
    }

    /// <summary>Where a chain of dimensions is placed on a wall's elevation.</summary>
    public enum AutoDimElevLocation
    {
        InWall,
        Inside,
        Top,
        ElevAbove,
        One_Inside,
        Two_Outside
    }

    /// <summary>The units brickwork is dimensioned in.</summary>
    public enum AutoDimBrickworkUnits
    {
        Brick
    }

    /// <summary>Where a wall's measurements start.</summary>
    public enum MeasurementReference
    {
        CornerToCorner,
        OutsideToOutside
    }

    /// <summary>The side a dimension is measured from or to.</summary>
    public enum LeftOrRight
    {
        Left,
        Right,
        LeftEnd,
        RightEnd
    }

    /// <summary>The side of a sloped piece a dimension is measured to.</summary>
    public enum SlopedPieceDimensionSide
    {
        Left,
        Right,
        LongEnd,
        ShortEnd,
        MeasureTo_TopLeft,
        MeasureTo_TopRight,
        MeasureTo_BothLeftAndRight
    }

    /// <summary>Where the major components are dimensioned on.</summary>
    public enum MajorComponentsMeasurementLocations
    {
        center
    }

    /// <summary>The side of a junction the major components are dimensioned to.</summary>
    public enum MajorComponentsJuncSides
    {
        inner
    }

    /// <summary>What the first cripple of an opening is dimensioned from.</summary>
    public enum FirstCrippleDimensionFrom
    {
        PLATE,
        MUDSILL,
        Header,
        Stud,
        OPENING_WIDTH_PLUMB
    }

    /// <summary>Which ends a member's length dimension runs between when its two faces end apart:
    /// the outermost, the innermost, or those of the longer face.</summary>
    public enum WallMemberLengthMethod
    {
        MemberLengthClosest,
        MemberLengthFurthest,
        MemberLengthLongest
    }

    /// <summary>
    /// The automatic dimension settings of a wood wall's elevation (its AutoDimensionProps):
    /// which dimensions it draws, where each chain is placed and in which order, and what they
    /// are measured from and to. Written from part 204's and part 186's callers.
    /// </summary>
    [Serializable]
    public class WallAutoDimensionProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }

        /// <summary>Whether the marks where a sloped top (bottom) plate is cut are shown.</summary>
        public bool SlopedTopPlateMarkingVisibility { get; set; }

        public bool SlopedBottomPlateMarkingVisibility { get; set; }

        /// <summary>Which ends a member's length dimension runs between.</summary>
        public WallMemberLengthMethod MemberLengthMethod { get; set; }

        /// <summary>A copy of the settings, every field alike.</summary>
        public WallAutoDimensionProperties Copy()
        {
            return (WallAutoDimensionProperties)MemberwiseClone();
        }

        public bool AutodimBeamPocketHeight { get; set; }

        public bool AutodimBlockingHeight { get; set; }

        /// <summary>Where along its block a blocking row's height is dimensioned to.</summary>
        public TopCenterOrBottom AutodimBlockingToHeight { get; set; }

        public bool AutodimBracing { get; set; }

        public bool AutodimBrickwork { get; set; }

        public bool AutodimFirstCripple { get; set; }

        public bool AutodimFirstStudBP { get; set; }

        public bool AutodimHeaderCrippleChain { get; set; }

        public bool AutodimHeaderExtension { get; set; }

        public bool AutodimInternalRoom { get; set; }

        public bool AutodimMajorComponents { get; set; }

        public bool AutodimMajorComponentsBP { get; set; }

        public bool AutodimOpeningChain { get; set; }

        public bool AutodimOpeningDropOffHeight { get; set; }

        public bool AutodimOpeningWidth { get; set; }

        public bool AutodimSheathing { get; set; }

        public bool AutodimSheathingHoldbackBP { get; set; }

        public bool AutodimSillCrippleChain { get; set; }

        public bool AutodimSquare { get; set; }

        public bool AutodimStrapping { get; set; }

        public bool AutodimStudBP { get; set; }

        public bool AutodimStudThicknessBP { get; set; }

        public bool AutodimUDMItems { get; set; }

        public bool AutodimVTP { get; set; }

        public bool AutodimWallHeight { get; set; }

        public bool AutodimWallHeightOverall { get; set; }

        public bool AutodimWallHeightRight { get; set; }

        public bool AutodimWallLength { get; set; }

        public bool AutodimWindowHeight { get; set; }

        public bool AutodimWindowSillHeight { get; set; }

        public bool IncludeJunctionDimension { get; set; }

        public bool IncludeLoosePlatesInWallHeights { get; set; }

        public ChainStudsDimension AutodimChainStuds { get; set; }

        public AutoDimHeaderHeight AutodimHeaderHeightType { get; set; }

        public OpeningDimension AutodimOpeningDimension { get; set; }

        public OpeningDimension AutodimMajorComponentsDimension { get; set; }

        public AutoDimBrickworkUnits BrickworkDimUnits { get; set; }

        public MeasurementReference MeasurementStartPoint { get; set; }

        public LeftOrRight NonSlopedPanelMeasureFrom { get; set; }

        public LeftOrRight NonSlopedPieceMeasureTo { get; set; }

        public SlopedPieceDimensionSide SlopedPieceMeasureTo { get; set; }

        /// <summary>Which end of a sloped plate's rakes its dimensions measure from (each rake's top left end on a new wall).</summary>
        public SlopedPlateDimensionEnd SlopedPlateMeasureFrom { get; set; }

        public FirstCrippleDimensionFrom DimensionFirstCrippleFrom { get; set; }

        public MajorComponentsMeasurementLocations MajorComponentsLocation { get; set; }

        public MajorComponentsMeasurementLocations MajorComponentsLocationBP { get; set; }

        public MajorComponentsJuncSides JuncSideForMajorComponents { get; set; }

        public MajorComponentsJuncSides JuncSideForMajorComponentsBP { get; set; }

        public AutoDimElevLocation BracingDimLocation { get; set; }

        public AutoDimElevLocation BrickworkDimLocation { get; set; }

        public AutoDimElevLocation ChainStudDimLocation { get; set; }

        public AutoDimElevLocation InternalRoomDimLocation { get; set; }

        public AutoDimElevLocation OverallLengthDimLocation { get; set; }

        public AutoDimElevLocation SheathingDimLocation { get; set; }

        public AutoDimElevLocation OpeningChainDimLocation { get; set; }

        public AutoDimElevLocation UDMDimLocation { get; set; }

        // The order of each chain away from the wall (its sign gives the side).
        public int ChainStudSequence { get; set; }

        public int ChainHorizontalStrappingSequence { get; set; }

        public int ChainVerticalStrappingSequence { get; set; }

        public int ChainAngleStrappingSequence { get; set; }

        public int OpeningChainSequence { get; set; }

        public int BracingSequence { get; set; }

        public int OverallLengthSequence { get; set; }

        public int BrickworkSequence { get; set; }

        public int InternalRoomSequence { get; set; }

        public int SheathingSequence { get; set; }

        public int UDMSequence { get; set; }
    }

    /// <summary>The job's wall auto-dimension settings as the job's settings hold and show them (part 204's
    /// wall reads them as its AutoDimensionProps, part 186's bottom plate view their base).</summary>
    [Serializable]
    public class DisplayWallAutoDimensionProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayWallAutoDimensionProperties()
            : this(new WallAutoDimensionProperties())
        {
        }

        public DisplayWallAutoDimensionProperties(WallAutoDimensionProperties properties)
        {
            Properties = properties.Copy();
        }

        [System.ComponentModel.Browsable(false)]
        public WallAutoDimensionProperties Properties { get; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
