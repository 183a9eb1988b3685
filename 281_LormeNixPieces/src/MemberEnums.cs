using System;

namespace LormeNix.Pieces
{
    [Serializable]
    public enum MemberClassType
    {
        None = 0,
        LineMember,
        TimberMember,
        EliminatorMember,
        RippedMember,
        PosiMember,
        PlatedMember,
        UltraSpanMember,
        DesignCentreMember
    }

    /// <summary>
    /// Lets calling routine know which ends of the member are valid wrt pitching.
    /// </summary>
    [Serializable]
    public enum MemberEnds
    {
        None,
        /// <summary>
        /// EndZero is the left end in a left-to-right analysis, or the bottom end in a
        /// bottom-to-top one.
        /// </summary>
        EndZero,    // left as in left to right analysis, or bottom as in bottom to top analysis
        /// <summary>
        /// EndOne is the right end in a left-to-right analysis, or the top end in a bottom-to-top
        /// one.
        /// </summary>
        EndOne,     // right as in left to right analysis, or top as in bottom to top analysis
        Both,
    }

    [Serializable]
    public enum MemberPosition
    {
        None = -1,
        Top,
        Bottom
    };

    /// <summary>
    /// The value that the Odd Spacing is located.
    /// </summary>
    [Serializable]
    public enum OddSpaceLoc
    {
        /// <summary>
        /// The start of the member.
        /// </summary>
        Start = 0,

        /// <summary>
        /// The center of the member.
        /// </summary>
        Center,

        /// <summary>
        /// The end of the member.
        /// </summary>
        End,

        /// <summary>
        /// The start and end of the member.
        /// </summary>
        StartAndEnd
    };

    [Serializable]
    public enum RemovalState
    {
        /// <summary>
        /// EXISTS is -1, so any value of zero or above means the member is removed or temporarily
        /// changed.
        /// </summary>
        EXISTS = -1,
        UNKNOWN_REMOVAL = 0,
        GABLE_REMOVAL = 1,
        OLD_GABLE_REF_REMOVAL = 2,
        USER_EDIT_REMOVAL = 3,
        REMOVED_TOP_STUB = 4,
        REMOVED_SPEED_WEB = 5,
        TEMP_REMOVED_SPEED_WEB = 6,
        ADDED_BY_SPEED_WEB = 7,
        TEMP_ADDED_SPEED_WEB = 8,
        REMOVED_FOR_DROP_TOP = 9,
        REMOVED_FOR_DROP_TOP_NON_HEEL = 10
    };

    public enum InitMode
    {
        SolidEndCut,            // used for the normal model type to keep the end prepared chapter-6                
        Clear                   // used before  using sequence based algorithm to unpreparable outlooker
    };

    /// <summary>
    /// Bit flags: one member can carry several input groups, and NormalInput (0) means no group bit
    /// is set.
    /// </summary>
    [Serializable]
    [Flags]
    public enum InputGroupType
    {
        NormalInput = 0,
        WebInput = 1,
        TempLine = 2,
        DetailInput = 4,
        DetailModified = 8,
        LetInInput = 16,
        OutlookerInput = 32,
        LocalWallInput = 64,
        WallInput = 128,
        InteriorTrussLetInInput = 256,
        BeamPocketInput = 512,
        LeftDetailInput = 1024,
        RightDetailInput = 2048,
        ScabFrameMember = 4096,
        HingeFlatTopChord = 8192,
        HipOverframing = 16384,
        DroppedOuterChord = 32768,
        // The groups of members that a joint's lock status leaves out (part 274's Joint2).
        Warpage = 65536,
        Extended = 131072,
        Color = 262144
    };

    /// <summary>
    /// UNDEFINED is -1; the G_ values are vertical, horizontal and rotational directions, while the
    /// N_ and P_ values are separate directions of their own.
    /// </summary>
    [Serializable]
    public enum LoadDirection
    {
        UNDEFINED = -1,
        G_DOWN = 0,
        G_UP = 1,
        G_RIGHT = 2,
        G_LEFT = 3,
        N_DOWN = 4,
        N_UP = 5,
        P_RIGHT = 6,
        P_LEFT = 7,
        G_CLOCKWISE = 8,
        G_COUNTERCLOCKWISE = 9
    };
}
