namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The structural role of a model entity, as the member design engine (part 071) reads it from
    /// a floor's linear elements.
    /// </summary>
    public enum StructuralType
    {
        Girder,
        Column,
        Wall,
        Striping,
        PointLoad,
        // The kinds part 107 reads from a member problem's entity.
        TrussClosureRoofVertical,
        TrussBlock,
        TrussClosurePrimaryRafter,
        TrussLayout,
        // Part 209 reads it from the entity a bearing supports.
        Truss,
        // The floor members part 066 tells apart.
        Beam,
        Joist,
        Rim,
        BlockingBand,
        // Part 024's roof fascias.
        Fascia,
        // Part 195's concrete pads.
        Concrete,
        // The outlookers and hanging framing closures part 107 tells apart (StructuralExtensions).
        Outlooker,
        HangingFramingClosure,
        // Part 202 tells the roof trusses among a truss's supported entities apart.
        RoofTruss,
        // Kinds part 134's envelope generator tells apart.
        Kicker,
        Giro,
        // The kinds part 054's hanger engines tell apart.
        MT_HEADER,
        MT_TRUSS,
        HipEndTrimmer,
        Studwall,
        CommonWall,
        ColumnStructural,
        BehindWalldoublerStructural,
        BehindWallPostStructural,
        UserDefinedStructural,
        // Part 087: the non-modelled roof joists and beams.
        RoofJoist,
        RoofBeam,
        // Part 006's floor trusses (part 332's truss validation tells them apart).
        FloorTruss,
        // Part 332's truss and single-member validations tell these apart.
        Floor,
        Ledger,
        Roof,
        // Part 006: the linear structurals (a stud track), the strongwall and strongback trusses, the
        // chases and the exterior structure its details are made against.
        Linear,
        StrongwallTruss,
        StrongbackTroussTruss,
        Chase,
        ExteriorStructure,
        // Part 204's kinds: a building component, a fake sheathing, a footing, a foundation wall, a
        // header and a truss header, an open or undefined component, a member, an entity that never
        // bears load, no kind set, an opening, the supports a wall's connections tell apart (a ridge
        // board or roof rafters on a bearing wall, wall studs under a supported beam, a top roof
        // member), sheathing and a slab on grade.
        BuildingComponent,
        FakeSheathing,
        Footing,
        FoundationWall,
        Header,
        TrussHeader,
        IS_OPEN_OR_UNDEF_COMP,
        Member,
        NeverLoadBearing,
        NotSet,
        Opening,
        RidgeBoardToBearingWall,
        RoofRaftersToBearingWall,
        WallStudsToSupportedBeam,
        TopRoofMember,
        Sheathing,
        SlabOnGrade,
        // Part 088: a rafter, which a fill-gap may bear on.
        Rafter = SlabOnGrade + 1,
        // The wall and post kinds the error resolve commands enable their solutions for
        // (ErrorResolveUtility).
        WoodWall,
        BaseWall,
        Post,
        // An obstruction (a non-modelled wall when NonModelled; the fabrication view helper).
        Obstruction
    }
}
