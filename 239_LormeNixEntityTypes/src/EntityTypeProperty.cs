// The properties an entity type is defined by (parts 239, 240): each one a comparer checks, a
// setting the default types or the editor set, or a name the suite's other parts read. Their
// settings are stored in XML by name. A property's display name and description come from the
// ETP_/ETPD_ texts of part 241 where it has them, its group from the ETP_Group_ texts, and the
// usages it applies to from the comparer that checks it (truss or wall data) and the default
// types that set it; a property nothing ties to a usage applies to all three.
using System.ComponentModel;

namespace LormeNix.EntityTypes
{
    public enum EntityTypeProperty
    {
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        ActualWallHeightEastEnd,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        ActualWallHeightWestEnd,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        AdminDesign,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        AllowTrussParallel,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        AnalyzeAsGroup,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Angle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Angle1,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Angle2,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        AtticLength,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        AtticWindHeight,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BCDefinedByPiggy,
        [NameTag("ETP_BellSlopedTopPlateProfile"), Description("ETPD_BellSlopedTopPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        BellSlopedTopPlate,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BevelAngleEastEnd,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BevelAngleWestEnd,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BevelDepth,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BevelType,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BevelledEastSide,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BevelledWestSide,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BinaryWeight,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        BottomBackCutLength,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BottomChordAxisLine,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        BottomChordBearing,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        BottomChordCantilevEast,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        BottomChordCantilevWest,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BottomChordHangerAvailable,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BottomChordRaiseEnd,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        BottomChordRaiseStart,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        BottomCutAngle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        BottomCutType,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        BottomCutoffAngle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        BottomHeelCutLength,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        BottomOffsetOverride,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        BottomOffsetRule,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CSIEndBearingReplacement,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CSIEndGableReplacement,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CSIJointLayOutOption,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CSISheathingInterval,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CSISheathingPly,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        Camber,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        CantileverLeft,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        CantileverLeftHorizontal,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        CantileverRight,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        CantileverRightHorizontal,
        [NameTag("ETP_CarriesOtherEntities"), Description("ETPD_CarriesOtherEntities"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        CarriesOtherEntities,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CeilingAngle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CeilingHeight,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CeilingOverhang,
        [PropertyGroupName("ETP_Group_Location"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        CeilingRegion,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CeilingWidth,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        ChordLength,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        ChordSplineLength,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        ChordStockSize,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CloneSheathingOption,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CloneTreatmentCode,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CloneTypeCode,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CloneWarpOption,
        [PropertyGroupName("ETP_Group_Span"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ClosedSpan,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Color,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        CombinedWebNailSpacingInfo,
        [PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ComplexTCProfile,
        [PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ConnectionPlates,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ConnectorBevelCode,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ConnectorBevelType,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ConnectorCount,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ConnectorFastenerQuantities,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ContainsLedger,
        [NameTag("ETP_ContainsLedgerPlate"), Description("ETPD_ContainsLedgerPlate"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        ContainsLedgerPlate,
        [NameTag("ETP_ContainsPosiStrut"), Description("ETPD_ContainsPosiStrut"), PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        ContainsPosiStrut,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ContainsPosistrut,
        [NameTag("ETP_ContainsRoom"), Description("ETPD_ContainsRoom"), PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ContainsRoom,
        [NameTag("ETP_ContainsScissorProfile"), Description("ETPD_ContainsScissorProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ContainsScissorProfile,
        [NameTag("ETP_ContainsStrappedGableStuds"), Description("ETPD_ContainsStrappedGableStuds"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ContainsStrappedGableStuds,
        [NameTag("ETP_ContainsVerticalWebs"), Description("ETPD_ContainsVerticalWebs"), PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        ContainsVerticalWebs,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        ContinuousBlock,
        [NameTag("ETP_CurvedTCProfile"), Description("ETPD_CurvedTCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        CurvedTCProfile,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        CutAngleEastEnd,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        CutAngleWestEnd,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        CutbackEastEnd,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        CutbackWestEnd,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        DesignHeight,
        [PropertyGroupName("ETP_Group_Span"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        DesignNumberOfSpans,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        DesignSpecification,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        DesignWidth,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        DisplayOnlyBinaryWeight,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        DisplayOnlyBinaryWeightWithSplices,
        [NameTag("ETP_IsDoubleScissorProfile"), Description("ETPD_IsDoubleScissorProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        DoubleScissorProfile,
        [NameTag("ETP_DoubleSlopedTopPlateProfile"), Description("ETPD_DoubleSlopedTopPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        DoubleSlopedTopPlate,
        [NameTag("ETP_IsDualPitchProfile"), Description("ETPD_IsDualPitchProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        DualPitchProfile,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        EastEndCutLength,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        EastWebAxisLine,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        EndCutLength,
        [PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        EndVerticalOffsetProfile,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        ExpandedWebNailSpacingInfo,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ExportName,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        FactoryFit,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        FillAsIs,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        FinishedEnds,
        [NameTag("ETP_FlatBCProfile"), Description("ETPD_FlatBCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        FlatBCProfile,
        [NameTag("ETP_FlatBottomPlateProfile"), Description("ETPD_FlatBottomPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        FlatBottomPlate,
        [NameTag("ETP_FlatTCProfile"), Description("ETPD_FlatTCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        FlatTCProfile,
        [NameTag("ETP_FlatTopPlateProfile"), Description("ETPD_FlatTopPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        FlatTopPlate,
        [NameTag("ETP_IsFloorEntity"), Description("ETPD_IsFloorEntity"), PropertyGroupName("ETP_Group_Usage"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        Floor,
        [PropertyGroupName("ETP_Group_Location"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        FloorRegion,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        ForcePositionOverrideForMD4AndOlder,
        [NameTag("ETP_FullSlopedBottomPlateProfile"), Description("ETPD_FullSlopedBottomPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        FullSlopedBottomPlate,
        [NameTag("ETP_FullSlopedTopPlateProfile"), Description("ETPD_FullSlopedTopPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        FullSlopedTopPlate,
        [NameTag("ETP_FullSlopingTCProfile"), Description("ETPD_FullSlopingTCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        FullSlopingTCProfile,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        GableEndFramed,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        GableEndFramingOnly,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        GableEndType,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        Gable_IsGableStud,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        Gable_IsVerticalGableBracing,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        GambrelLength,
        [PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        GambrelTCProfile,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        Girder_IsGirder,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Grade,
        [NameTag("ETP_HalfSlopingTCProfile"), Description("ETPD_HalfSlopingTCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        HalfSlopingTCProfile,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Hanger,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        HanggerPosition,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        HasAnyCeilingJoists,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        HasBottomChord,
        [NameTag("ETP_HasGapsBetweenBottomPlates"), Description("ETPD_HasGapsBetweenBottomPlates"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        HasGapsBetweenBottomPlates,
        [NameTag("ETP_HasGapsBetweenTopPlates"), Description("ETPD_HasGapsBetweenTopPlates"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        HasGapsBetweenTopPlates,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        HasTopChord,
        [PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        HeelAttachmentPlateMaterialOverride,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        HeelHeightEastEnd,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        HeelHeightWestEnd,
        [NameTag("ETP_IsHingedPiggyBackTruss"), Description("ETPD_IsHingedPiggyBackTruss"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        HingedPiggyBackTruss,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        HipGable,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        ID,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IncludesScissorStuds,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        InfillDesign,
        [NameTag("ETP_IsInvertedShape"), Description("ETPD_IsInvertedShape"), PropertyGroupName("ETP_Group_Shape"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        InvertedShape,
        [NameTag("ETP_IsAtticEntity"), PropertyGroupName("ETP_Group_Usage"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsAttic,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsBlock,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsBlockCosmeticToTrussCenter,
        [NameTag("ETP_IsBlocking"), Description("ETPD_IsBlocking"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsBlocking,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsBottomChordHashMarksEnabled,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsCantilever,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsCeilingJoist,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsCeilingRafter,
        [NameTag("ETP_IsClosure"), Description("ETPD_IsClosure"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsClosure,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsCommon,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsCopy,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsCopyCosmeticToTrussCenter,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsDefaultHomeFloor,
        [NameTag("ETP_IsDetailTruss"), Description("ETPD_IsDetailTruss"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsDetailTruss,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsDryIn,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsEnvelope,
        [NameTag("ETP_IsExternalWall"), Description("ETPD_IsExternalWall"), PropertyGroupName("ETP_Group_Location"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsExternalWall,
        [NameTag("ETP_IsFascia"), Description("ETPD_IsFascia"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsFascia,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsFlipped,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsGableEnd,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsGableMono,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsGirder,
        [NameTag("ETP_IsHangingBeam"), Description("ETPD_IsHangingBeam"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsHangingBeam,
        [NameTag("ETP_IsHeader"), Description("ETPD_IsHeader"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsHeader,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsHip,
        [NameTag("ETP_IsInternalGable"), Description("ETPD_IsInternalGable"), PropertyGroupName("ETP_Group_Location"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsInternalGable,
        [NameTag("ETP_IsInternalWall"), Description("ETPD_IsInternalWall"), PropertyGroupName("ETP_Group_Location"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsInternalWall,
        [NameTag("ETP_IsJack"), Description("ETPD_IsJack"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsJack,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsJackTruss,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsLayInGable,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsLayInGableTruss,
        [NameTag("ETP_IsLayinGable"), Description("ETPD_IsLayinGable"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsLayinGable,
        [NameTag("ETP_IsLedger"), Description("ETPD_IsLedger"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsLedger,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsLeftGable,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsLeftOverhangEnabled,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsLoadBearingWall,
        [NameTag("ETP_IsLouveredGable"), Description("ETPD_IsLouveredGable"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsLouveredGable,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsLowPoint,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsNonLoadBearingWall,
        [NameTag("ETP_IsParapetAttachment"), Description("ETPD_IsParapetAttachment"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsParapetAttachment,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsPiggyback,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsPiggybackAttachment,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsPosiStruts,
        [NameTag("ETP_IsPost"), Description("ETPD_IsPost"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsPost,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsRafter,
        [NameTag("ETP_IsRakingGable"), Description("ETPD_IsRakingGable"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsRakingGable,
        [NameTag("ETP_IsRibbon"), Description("ETPD_IsRibbon"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsRibbon,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsRightGable,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsRightOverhangEnabled,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsSemiHipped,
        [NameTag("ETP_IsSingleMember"), Description("ETPD_IsSingleMember"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsSingleMember,
        [NameTag("ETP_IsSolidWall"), Description("ETPD_IsSolidWall"), PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsSolidWall,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsSplavice,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsSpliced,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsStartEnvelope,
        [NameTag("ETP_IsStructuralComponent"), Description("ETPD_IsStructuralComponent"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsStructuralComponent,
        [NameTag("ETP_IsStructuralGable"), Description("ETPD_IsStructuralGable"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsStructuralGable,
        [NameTag("ETP_IsSupportedGable"), Description("ETPD_IsSupportedGable"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsSupportedGable,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsTopChordHashMarksEnabled,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsTruncGirder,
        [NameTag("ETP_IsTruss"), Description("ETPD_IsTruss"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsTruss,
        [NameTag("ETP_IsUnderpurlin"), Description("ETPD_IsUnderpurlin"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsUnderpurlin,
        [NameTag("ETP_IsValley"), Description("ETPD_IsValley"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsValley,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsValleySet,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsVargeSprocket,
        [NameTag("ETP_IsVergeSprocket"), Description("ETPD_IsVergeSprocket"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        IsVergeSprocket,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        IsWebBackCutHashMarksEnabled,
        [NameTag("ETP_IsWoodWall"), Description("ETPD_IsWoodWall"), PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        IsWoodWall,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        JobNailSpacingTemplateNames,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        JobNumber,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        LateralBracing,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LeftBackCutLength,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LeftCutAngle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LeftCutType,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LeftCutoffAngle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LeftHeelCutLength,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LeftOffsetOverride,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LeftOffsetRule,
        [PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        LeftPlateMemberDontCut,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LeftSeat,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LeftStub,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        LeftWoodMemberDontCut,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Length,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LoadingConditions,
        [PropertyGroupName("ETP_Group_Location"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Location,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        LongestMemberOnly,
        [NameTag("ETP_LowPitchTCProfile"), Description("ETPD_LowPitchTCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        LowPitchTCProfile,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        LumberChordType,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        LumberSourceCode,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        LumberSourceLevel,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        MachineCategoryName,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        MachinePropertyCategoryName,
        [NameTag("ETP_MansardSlopedTopPlateProfile"), Description("ETPD_MansardSlopedTopPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        MansardSlopedTopPlate,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ManualNumber,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MasterDesign,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        MasterEntityGroupTypeId,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MaterialTypeName,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberAngle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberArea,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberAveragedTruss,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberBinaryWeight,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        MemberCapDistance,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberCenterlineType,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberColor,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberConnectable,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberCount,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberDeliverability,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberDontCap,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberDontFrame,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberFrameType,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberGradeName,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberLength,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberMaterialName,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberName,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberPhysicalLengthOverride,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberPointType,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberProducibility,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberProducibilityType,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberShortWeb,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        MemberSortOrder,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        MemberSpliceBlockConnectors,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        MemberTagAtCut,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberTagSideLine,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberType,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MemberVirtual,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        MidHeight,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Name,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        NonSymmetricalWebsAreIndependant,
        [NameTag("ETP_NorthlightSlopedTopPlateProfile"), Description("ETPD_NorthlightSlopedTopPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        NorthlightSlopedTopPlate,
        [NameTag("ETP_NorthlightTCProfile"), Description("ETPD_NorthlightTCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        NorthlightTCProfile,
        [PropertyGroupName("ETP_Group_Span"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        OpenSpan,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Overhang,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PanelSplice,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Panels,
        [NameTag("ETP_IsPartOfGableSet"), Description("ETPD_IsPartOfGableSet"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PartOfGableSet,
        [NameTag("ETP_IsPartOfHipSet"), Description("ETPD_IsPartOfHipSet"), PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PartOfHipSet,
        [NameTag("ETP_IsPartOfPiggybackSet"), Description("ETPD_IsPartOfPiggybackSet"), PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PartOfPiggybackSet,
        [NameTag("ETP_IsPartOfValleySet"), Description("ETPD_IsPartOfValleySet"), PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PartOfValleySet,
        [NameTag("ETP_PartSlopedTopPlateProfile"), Description("ETPD_PartSlopedTopPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        PartSlopedTopPlate,
        [PropertyGroupName("ETP_Group_Span"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PartialSpan,
        [PropertyGroupName("ETP_Group_Shape"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PictureBellShape,
        [PropertyGroupName("ETP_Group_Shape"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PictureDualPitchShape,
        [PropertyGroupName("ETP_Group_Shape"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PictureNorthlightShape,
        [PropertyGroupName("ETP_Group_Shape"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PictureParallelShape,
        [PropertyGroupName("ETP_Group_Shape"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PictureScissorShape,
        [PropertyGroupName("ETP_Group_Shape"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PictureStandardShape,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Pitch,
        [PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        PlateGauge,
        [PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        PlateOffset,
        [PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        PlateOrientation,
        [PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        PlateSize,
        [NameTag("ETP_PlatesTouchOnLeftEndProfile"), Description("ETPD_PlatesTouchOnLeftEndProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        PlatesTouchOnLeftEnd,
        [NameTag("ETP_PlatesTouchOnRightEndProfile"), Description("ETPD_PlatesTouchOnRightEndProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        PlatesTouchOnRightEnd,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        Plies,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Plumbcut,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PointToPointHeight,
        [PropertyGroupName("ETP_Group_Span"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        PointToPointSpan,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PointToPointWidth,
        [PropertyGroupName("ETP_Group_Shape"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        PoolPorchShape,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        ProvidesRoom,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        PurlinAt174,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        PurlinAt201,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        PurlinAt211,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        PurlinAt262,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        PurlinAt524,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        PurlinAt611,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        PurlinAt612,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        PurlinStern,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        Rafter,
        [PropertyGroupName("ETP_Group_Span"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        RafterSpan,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        Repetitive,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        RightBackCutLength,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        RightCutAngle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        RightCutType,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        RightCutoffAngle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        RightHeelCutLength,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        RightOffsetOverride,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        RightOffsetRule,
        [PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        RightPlateMemberDontCut,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        RightSeat,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        RightStub,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        RightWoodMemberDontCut,
        [NameTag("ETP_IsRoofEntity"), Description("ETPD_IsRoofEntity"), PropertyGroupName("ETP_Group_Usage"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Roof,
        [PropertyGroupName("ETP_Group_Location"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        RoofRegion,
        [NameTag("ETP_IsScissorProfile"), Description("ETPD_IsScissorProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        ScissorProfile,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SecondaryWebEastAxisLine,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SecondaryWebWestAxisLine,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Sheeted,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        ShowBlockSupports,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SingleTC,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Skewed,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SkipShoeLine,
        [NameTag("ETP_IsSkirtTruss"), Description("ETPD_IsSkirtTruss"), PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SkirtTruss,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Slope,
        [NameTag("ETP_SlopingBCProfile"), Description("ETPD_SlopingBCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SlopingBCProfile,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        SortedOrder,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Spacing,
        [NameTag("ETP_SteppedBCProfile"), Description("ETPD_SteppedBCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SteppedBCProfile,
        [NameTag("ETP_SteppedBottomPlateProfile"), Description("ETPD_SteppedBottomPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        SteppedBottomPlate,
        [NameTag("ETP_SteppedSlopedTopPlateProfile"), Description("ETPD_SteppedSlopedTopPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        SteppedSlopedTopPlate,
        [NameTag("ETP_SteppedTCProfile"), Description("ETPD_SteppedTCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SteppedTCProfile,
        [NameTag("ETP_SteppedTopPlateProfile"), Description("ETPD_SteppedTopPlateProfile"), PropertyGroupName("ETP_Group_Plate"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        SteppedTopPlate,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        StrappedGableEndFramed,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Strongback,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        StructuralComponent,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Stubbed,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        StudSpacing,
        [NameTag("ETP_SupportedByHipAtNonHeelEnd"), Description("ETPD_SupportedByHipAtNonHeelEnd"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SupportedByHipAtNonHeelEnd,
        [NameTag("ETP_SupportedByRoofPlane"), Description("ETPD_SupportedByRoofPlane"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        SupportedByRoofPlane,
        [NameTag("ETP_SupportedByTruss"), Description("ETPD_SupportedByTruss"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        SupportedByTruss,
        [NameTag("ETP_SupportedByWall"), Description("ETPD_SupportedByWall"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        SupportedByWall,
        [PropertyGroupName("ETP_Group_Span"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SupportingSpans,
        [NameTag("ETP_SupportsCeilingMaterial"), Description("ETPD_SupportsCeilingMaterial"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SupportsCeilingMaterial,
        [NameTag("ETP_SupportsEntitiesOnBothSides"), Description("ETPD_SupportsEntitiesOnBothSides"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SupportsEntitiesOnBothSides,
        [NameTag("ETP_SupportsFloorMaterial"), Description("ETPD_SupportsFloorMaterial"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SupportsFloorMaterial,
        [NameTag("ETP_SupportsJackTrussAtAngle"), Description("ETPD_SupportsJackTrussAtAngle"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SupportsJackTrussAtAngle,
        [NameTag("ETP_SupportsRoofMaterial"), Description("ETPD_SupportsRoofMaterial"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SupportsRoofMaterial,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        SymmetryType,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TCDefinedByPiggy,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TCExtensionAtPitchBreak,
        [PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TCParallelToBCProfile,
        [NameTag("ETP_TCSlopeNotEqualToRoofSlope"), Description("ETPD_TCSlopeNotEqualToRoofSlope"), PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TCSlopeNotEqualToRoofSlope,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        TagPosition,
        [NameTag("ETP_TailBearingOnBC"), Description("ETPD_TailBearingOnBC"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TailBearingOnBC,
        [NameTag("ETP_TailBearingOnLeftBC"), Description("ETPD_TailBearingOnLeftBC"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TailBearingOnLeftBC,
        [NameTag("ETP_TailBearingOnLeftEnd"), Description("ETPD_TailBearingOnLeftEnd"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TailBearingOnLeftEnd,
        [NameTag("ETP_TailBearingOnLeftTC"), Description("ETPD_TailBearingOnLeftTC"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TailBearingOnLeftTC,
        [NameTag("ETP_TailBearingOnRightBC"), Description("ETPD_TailBearingOnRightBC"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TailBearingOnRightBC,
        [NameTag("ETP_TailBearingOnRightEnd"), Description("ETPD_TailBearingOnRightEnd"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TailBearingOnRightEnd,
        [NameTag("ETP_TailBearingOnRightTC"), Description("ETPD_TailBearingOnRightTC"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TailBearingOnRightTC,
        [NameTag("ETP_TailBearingOnTC"), Description("ETPD_TailBearingOnTC"), PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TailBearingOnTC,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TailPitchBreak,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        TopBackCutLength,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TopChordAxisLine,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        TopChordBearing,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TopChordDropEnd,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TopChordDropStart,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TopChordExtensionEastEnd,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TopChordExtensionWestEnd,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TopChordSetbackEastEnd,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TopChordSetbackWestEnd,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TopChordSplice,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        TopCutAngle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        TopCutType,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        TopCutoffAngle,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        TopHeelCutLength,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        TopOfSubfloorOffset,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        TopOffsetOverride,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        TopOffsetRule,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        TruncatedGable_IsBottomChord,
        [PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        TruncatedGable_IsCommonChord,
        [NameTag("ETP_TruncatedTCProfile"), Description("ETPD_TruncatedTCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TruncatedTCProfile,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Truss,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TrussNumber,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        TrussOffset,
        [PropertyGroupName("ETP_Group_Span"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        TrussSpan,
        [PropertyGroupName("ETP_Group_Span"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        TrussSpanInclOH,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        UnitOfMeasure,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        UsedInShoeLine,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        UserDefinedWebNailSpacingInfo,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof)]
        UserTreatment,
        [PropertyGroupName("ETP_Group_ModelType"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        VariableSlopeGable,
        [NameTag("ETP_VaultedBCProfile"), Description("ETPD_VaultedBCProfile"), PropertyGroupName("ETP_Group_Profile"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        VaultedBCProfile,
        [NameTag("ETP_VerticalBottomChord"), Description("ETPD_VerticalBottomChord"), PropertyGroupName("ETP_Group_Chord"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        VerticalBottomChord,
        [NameTag("ETP_IsWallEntity"), Description("ETPD_IsWallEntity"), PropertyGroupName("ETP_Group_Usage"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        Wall,
        [PropertyGroupName("ETP_Group_Location"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        WallIsExternal,
        [PropertyGroupName("ETP_Group_Location"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        WallIsInternal,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        WallIsLoadBearing,
        [PropertyGroupName("ETP_Group_Support"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        WallIsNonLoadBearing,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        WallIsSolid,
        [PropertyGroupName("ETP_Group_Construction"), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        WallIsWood,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        WallPanel,
        [PropertyGroupName("ETP_Group_Location"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        WallRegion,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor), PropertyUsageCategory(EntityTypeUsageCategory.Wall)]
        Web,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        WestEndCutLength,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        WestWebAxisLine,
        [PropertyGroupName("ETP_Group_Other"), PropertyUsageCategory(EntityTypeUsageCategory.Roof), PropertyUsageCategory(EntityTypeUsageCategory.Floor)]
        Width
    }
}
