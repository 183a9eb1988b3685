/*
 * Lists the kinds of structural element, from walls, beams and truss chords to sheathing, openings
 * and floor cassettes.
 */
namespace LormeNix.Integration.FramingModel.Enums
{
   /// <summary>
   /// Values are implicit, counting from zero in declaration order, so BaseWall is 0, OpeningHeader
   /// 35 and Cassette 36; inserting a member shifts every later number.
   /// </summary>
   public enum StructuralType
    {
        BaseWall,
        WoodWall,
        Beam,
        RoofBeam,
        RoofMaterial,
        RoofTrussTopChords,
        RoofTrussBottomChords,
        FloorTrussTopChords,
        FloorTrussBottomChords,
        RoofJoist,
        FloorJoist,
        Blocking,
        Rimboard,
        SquashBlock,
        Bridging,
        GableLadder,
        CantileverClosure,
        StrongBack_Bracing,
        Post,
        Opening,
        Obstruction,
        FloorContainer,
        FloorSheathing,
        FloorTruss,
        Outlooker,
        /// <summary>
        /// Undefined sits mid-list at 25 rather than at zero, so an unset StructuralType defaults
        /// to BaseWall, not Undefined.
        /// </summary>
        Undefined,
        Ribbon,
        RoofTruss,
        WallOpening,
        WallSheathing,
        LayinGable,
        Subassembly,
        Ledger,
        RibbonBlock,
        CurtainWall,
        OpeningHeader,
        // Part 185: a floor cassette.
        Cassette
    }
}
