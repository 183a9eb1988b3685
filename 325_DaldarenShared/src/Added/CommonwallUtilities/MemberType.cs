namespace Daldaren.Member
{
    /// <summary>
    /// The kinds of framing members. The old jobs' type map (part 328) reads this type from
    /// Shared. Written from its callers (part 194's wall utilities; part 080's custom linear members expose it; part 200's top plate is a fixing), with only the values they use.
    /// </summary>
    public enum MemberType
    {
        TopPlate,
        VTplate,
        BottomPlate,
        VBplate,
        Stud,
        Trim,
        King,
        King_Flattened,
        VJack,
        HJack,
        BJack,
        Header,
        Header_Built_Up,
        Header_Sloped,
        LBrace,
        Filler_Bottom_Nailer,
        Sill,
        Nog,
        Block_Flattened,
        Fixing,
        // A header's backing member (part 330's header styles).
        backing,
        // Part 087: the non-modelled solids.
        RoofBeam,
        NonModeledFloorJoist,
        NonModeledRoofJoist,
        // The other member kinds panel reports list (part 329).
        Chord,
        SolidMember,
        GapFiller,
        FixedMassMember,
        CatwalkMaterial,
        // The wood wall's material kinds (part 204 and part 186 ask the wall's materials for
        // them by these names; the enumeration is listed whole, so they are values, not aliases).
        CommonStud,
        VeryTopPlate,
        // Part 004's outlookers, as their material data and takeoff rows name them.
        Outlooker
    }
}
