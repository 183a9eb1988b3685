namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of application category type.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>

	public enum ApplicationCategoryType
	{
		None,

    /// <summary>
    /// Numbers come from position, with Beams at 1. Inserting or removing a member shifts every
    /// later value, so append new ones after AdjustableColumn.
    /// </summary>
    Beams,    Bracing,    Bridging,    FloorStripBracing,    SheetBracing,    TrussBracing,    WallStripBracing,    WallBracingAssembly,    Connectors,    DirectBearing,    Fasteners,    Hangers,    HangerAssembly,    MetalPlate,    StripTies,    FloorMembers,    FloorMemberBlocking,    CantiLeverClosure,    FloorJoists,    NonParallelClosures,    ParallelClosures,    SquashBlocks,    Ledgers,    Posts,    ReinforcementAccessories,    BackerBlocks,    BeveledWebStiffeners,    CantileverFillerBlocks,    CantileverReinforcements,    FillerBlocks,    ShortCantileverReinforcement,    WebStiffeners,    RoofMembers,    RoofMemberBlocking,    HeelBlocking,    OutlookersRoofOverhang,    Purlin,    RoofJoist,    ShearBlocking,    Sheathing,    CeilingSheathing,    FloorSheathing,    RoofSheathing,    WallSheathing,    Truss,    MetalWebs,    TrussTrimmableEnd,    TrussMembers,    TrussPlates,    WallMembers,    FortyFiveDegreeCornerStuds,    Fillers,    Header,    ShearPanelBraceFrame,    Wall,    AnglesAndStraps,    Holdowns,    ConcreteAndMasonry,    EndCap,    JoistBox,    WallTies,    Fascia,    TrussWebStiffeners,    Strongback,    FloorRibbon,	RolledStripBracing,
    CeilingJoist,
    TrussSpacer,
    AdjustableColumn,
    // The connector categories the materials API (part 159) maps.
    ConnectorEndCuts,
    ConnectorEndCutsAssembly,
    ConnectorGussetSets,
    ConnectorGussetSetsAssembly,
    // The wall members' header categories of the administration entities (part 136).
    StructuralStud,
    BeamLaterallyRestrained_ApplicationCategory,
    BeamPurlinType_ApplicationCategory,
    BeamSameSurfaceType_ApplicationCategory,
    BeamSplicePlate_ApplicationCategory,
    BeamTruss_ApplicationCategory,
    Chord,
    ChordCap,
    CommonTruss,
    Fastener,
    FastenerType_ApplicationCategory,
    FloorPanelTruss,
    FloorTruss,
    GE_ApplicationCategory,
    GableTruss,
    GeneralMiscellaneous,
    GirderType_ApplicationCategory,
    Jack,
    ManualTruss,
    MaterialBeamDetails_ApplicationCategory,
    OutlookersGableTruss,
    RoofPlaneTruss_ApplicationCategory,
    StudTruss,
    TrussMiscellaneous,
    TrussType_ApplicationCategory,
    TrussWallOverride,
    WallHeader,
    WallPanel,
    WallPanelFloorTruss,
    WallPanelTruss,
    WallStripBrace
	}
}
