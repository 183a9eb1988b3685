/*
 * Classifies materials by where they are applied. The first nine members name broad groups such as
 * wall members, roof members, bracing and sheathing. Most later members name a subcategory as
 * Group_Subcategory, though some, such as Truss, Ledgers and Strongback, carry no prefix.
 */
namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Values are implicit from zero, so WallMembers is 0, Post 8, WallMembers_Filler 9, and Chord,
    /// Web and LumberSheet are 60, 61 and 62. An unset value is WallMembers.
    /// </summary>
    public enum MaterialApplicationCategory
    {
        WallMembers,
        RoofMembers,
        FloorMembers,
        Bracing,
        FramingConnectors,
        Sheathing,
        ReinforcementAccessories,
        Beam,
        Post,
        /// <summary>
        /// Nothing in the enum links a subcategory to its group except the shared name prefix. A
        /// group's members are not contiguous either: FramingConnectors_DirectBearing, value 45,
        /// sits among the ReinforcementAccessories entries. A value's group therefore cannot be
        /// found from a numeric range.
        /// </summary>
        WallMembers_Filler,
        WallMembers_Header,
        WallMembers_Wall,
        WallMembers_ShearPanel_BraceFrame,
        WallMembers_45DegreeCornerStud,
        RoofMembers_Joist,
        RoofMembers_ConventionalFraming,
        RoofMembers_Blocking,
        RoofMembers_OutlookersRoofOverhang,
        RoofMembers_ShearBlocking,
        RoofMembers_HeelBlocking,
        FloorMembers_Joist,
        FloorMembers_ParallelClosure,
        FloorMembers_NonParallelClosure,
        FloorMembers_Blocking,
        FloorMembers_SquashBlocks,
        FloorMembers_CantileverClosure,
        Bracing_Eliminators,
        Bracing_Stabilizers,
        Bracing_TrussBracing,
        Bracing_Bridging,
        Bracing_SheetBracing,
        Bracing_StripBracing,
        FramingConnectors_StrapTies,
        FramingConnectors_ColumnCapsandBases,
        TrussConnectors,
        Sheathing_FloorSheathing,
        Sheathing_RoofSheathing,
        Sheathing_WallSheathing,
        Sheathing_CeilingSheathing,
        ReinforcementAccessories_FillerBlocks,
        ReinforcementAccessories_CantileverFillerBlocks,
        ReinforcementAccessories_BackerBlocks,
        ReinforcementAccessories_WebStiffeners,
        ReinforcementAccessories_CantileverReinforcement,
        ReinforcementAccessories_BeveledWebStiffeners,
        FramingConnectors_DirectBearing,
        ReinforcementAccessories_LongCDXCantileverReinforcementMaterial,
        ReinforcementAccessories_ShortCDXCantileverReinforcementMaterial,
        Truss,
        Truss_MetalWeb,
        FramingConnectors_MetalPlate,
        FramingConnectors_Hangers,
        Bracing_WallStripBracing,
        Sheathing_RoofBattens,
        Ledgers,
        WallTies,
        Bracing_WallStripBracingAssembly,
        Strongback,
        FloorMembers_Ribbon,
        Bracing_RolledStripBracing,
        // Part 185: a truss chord (its mapper's fallback category).
        Chord,
        // Part 185: a truss web (an adjustable column's cap piece) and a sheet of lumber (a wall's
        // sheet or flat material, which becomes an area piece).
        Web,
        /// <summary>
        /// Appending here keeps every earlier value unchanged; inserting earlier would shift them.
        /// </summary>
        LumberSheet
    }
}
