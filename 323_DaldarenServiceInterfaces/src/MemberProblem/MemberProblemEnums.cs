// The kinds and states of a member problem (a member as the analysis sees it), written from part
// 107's calls: only the members it reads.
namespace Daldaren.Engineering
{
    /// <summary>
    /// The kind of member a member problem is, which sets how it is analysed.
    /// </summary>
    public enum MemberProblemType
    {
        FloorJoist,
        FloorJoistTop,
        FloorJoistBottom,
        FloorJoistCantilever,
        FloorJoistCantileverTop,
        FloorJoistCantileverBottom,
        FloorRsSeat,
        RoofJack,
        RoofBlock,
        RoofBlocking,
        RoofRidgeHanger,
        RoofRsTie,
        RoofRsCantileverTie,
        RigidFrameEnd,
        RigidFrameMid,
        CrossOverUnsupported,
        // The solid member kinds part 206's export designs centred or as uniform.
        ConcentricCompressionVertical,
        ConcentricCompressionCombination,
        LongitudinalShear,
        Header,
        // Part 087: the non-modelled solids.
        NonModeledBeam,
        NonModeledRoofBeam,
        NonModeledFloorJoist,
        NonModeledRoofJoist,
        // The kinds part 329's member type sorter groups into report categories, appended; its
        // header is the header above (last, so that no appended kind follows the alias).
        MemberProblemTypeJoistNomiWeb,
        MemberProblemTypeWebs,
        MemberProblemTypeLatWeb,
        MemberProblemTypeSolidChord,
        MemberProblemTypeStacked,
        MemberProblemTypeMulti,
        MemberProblemTypeLayupLots,
        MemberProblemTypeChords,
        MemberProblemTypeCantilever,
        MemberProblemTypeEndVertical,
        MemberProblemTypePost,
        MemberProblemTypeOverPly,
        MemberProblemTypePostOverPly,
        MemberProblemTypeBearing,
        MemberProblemTypeToWalker,
        MemberProblemTypeLedger,
        MemberProblemTypeFrontLedger,
        MemberProblemTypeBlockFraming,
        MemberProblemTypeHangers,
        MemberProblemTypeBlockFramingCommon,
        MemberProblemTypeBlockFramingSkippy,
        MemberProblemTypeBlockFramingDiag,
        MemberProblemTypeFramingMember,
        MemberProblemTypeNoneBlocking,
        MemberProblemTypeNoneCutout,
        MemberProblemTypeNoneStrongback,
        MemberProblemTypeNoneFraming,
        MemberProblemTypeNoneLatWeb,
        MemberProblemTypeNoneFix,
        MemberProblemTypeBandBoard,
        MemberProblemTypeBlockFramingMethod2,
        MemberProblemTypeDrag,
        MemberProblemTypeWallerLedger,
        // Part 004: an outlooker member's problem.
        OutlookerOld,
        // Part 204: a wall's problem (after the alias, with a value of its own).
        Wall = OutlookerOld + 1,
        // Part 204: a solid header, a header of several members (plies), a header on a header, a
        // truss (header), mixed lumber (a solid header whose members the user toggles), and no
        // kind set.
        SolidHeader,
        MultipleMembers,
        HeaderToHeader,
        TRUSS,
        Mixed_Lumber,
        NotSet,
        // Part 185's kinds: a common wall, a floor bearing wall, a floor rim, a room polygon and a
        // wood wall, after NotSet (64); a truss is TRUSS.
        CommonWall = 65,
        FloorBearingWall = 66,
        FloorRim = 67,
        RoomPolygon = 68,
        WoodWall = 69
    }

    /// <summary>
    /// Whether a member problem's analysis came to a result.
    /// </summary>
    public enum ProblemStatus
    {
        NotSolved,
        Solved,
        // Part 204: a wall design grouping's result: passed, failed, blocked by an analysis
        // failure, or passed by design of experience (DOE).
        Passed,
        Fail,
        Blocked,
        DOE,
        // Part 087: the engineering has not run.
        ENGINEER_NOT_RUN = NotSolved,
        // Part 204: a member problem whose supports are set (after DOE), and a wall whose problem
        // or design estimate has not run.
        Supports = DOE + 1,
        WallProblemEstimateNotRun,
        WallDesignEstimateNotRun,
        // Part 134's engineering process: the member's analysis and its load calculations have
        // started, it is designed, and its load-dependent structure checks (LDSC) have started.
        AnalysisStarted,
        LoadCalculationsStarted,
        Designed,
        LDSCGeneratorStarted
    }

    /// <summary>
    /// The side a member takes in one of its connections: it is carried (supported) or carries.
    /// </summary>
    public enum MemberRole
    {
        Supported,
        Supporting,
        // Part 185: a truss's child member (a truss set's child).
        TrussChild = 2
    }

    /// <summary>
    /// Where a load on a member problem came from.
    /// </summary>
    public enum LoadOrigin
    {
        Dead,
        Snow,
        Bearing,
        Other,
        // Loads the job's loading standard makes (part 209 scales them per member).
        Standard,
        // Part 087: user input and the company's standard loads.
        ExternalInput,
        Corporate,
        // Part 204's wall loads: carried from an opening, through a strap, through a welded transfer.
        OpeningLoad,
        Strap,
        WeldedTransfer,
        // Part 134: loads put on a member by the load cells of the surfaces it carries, and the
        // reactions of members resting on it.
        CellGeometry,
        GenericReaction
    }

    /// <summary>
    /// The chord of a member a load sits on.
    /// </summary>
    public enum ChordTypes
    {
        top,
        bottom,
        // Part 087: loads on no chord, and the top chord by its full name.
        None,
        TopChord = top,
        // Part 004: a load on an outlooker truss.
        Outlooker = None + 1,
        // Part 204: a load on a chord parallel to the member (after Outlooker); its name for the top.
        ParallelChord = Outlooker + 1,
        // Part 204: the bottom chord by its full name (a wall truss header's loads).
        BottomChord = bottom
    }

    /// <summary>
    /// How a load acts: straight down, or square to the plane it lies on.
    /// </summary>
    public enum LoadDirection
    {
        Vertical,
        Normal,
    }

    /// <summary>
    /// The analysis a member is put through: the program's own analyzer (Daldaren), a design
    /// engine's load distribution (Load), or the engine's design (Integrated) or validation
    /// (Validate) with its loads.
    /// </summary>
    public enum AnalysisType
    {
        Daldaren,
        Load,
        Integrated,
        Validate,
    }

    /// <summary>
    /// The kind of bearing a support node was made from.
    /// </summary>
    public enum OriginalBearingType
    {
        None,
        Parallel,
        BuildTypeShortParallel,
    }

    /// <summary>
    /// How a support holds the member in the analyzer: pinned, or free to roll along one axis.
    /// </summary>
    public enum BearingFixity
    {
        Pinned,
        HorizontalRoller,
        VerticalRoller,
    }
}
