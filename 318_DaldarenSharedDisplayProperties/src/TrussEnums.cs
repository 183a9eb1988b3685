using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// User types used in the product
    /// </summary>
    public enum UserInputTrussType
    {
        /// <summary>
        /// Values are explicit and leave gaps (4 to 9, 11 to 29, 33 to 36, 40 to 49), so a stored
        /// number keeps its meaning when members are added or moved.
        /// </summary>
        [LocDisplayName((int)Strings.ID.objecttype_RoofTruss)]
        RoofTruss = 0,

        [LocDisplayName((int)Strings.ID.objecttype_ValleyTruss)]
        ValleyTruss = 1,
        CaliforniaTruss = 2,

        [LocDisplayName((int)Strings.ID.objecttype_FlatRoofTruss)]
        FlatRoofTruss = 3,
        /// <summary>
        /// FloorTruss, Rafter, PosiStrutRoof, ValleyRafter and CaliforniaTruss carry no display
        /// name attribute, unlike their neighbours.
        /// </summary>
        FloorTruss = 10,
        Rafter = 30,

        [LocDisplayName((int)Strings.ID.objecttype_OpenJack)]
        OpenJack = 31,

        [LocDisplayName((int)Strings.ID.objecttype_ClosedJack)]
        ClosedJack = 32,

        [LocDisplayName((int)Strings.ID.objecttype_PartialJack)]
        PartialJack = 37,
        PosiStrutRoof = 38,
        ValleyRafter = 39,

        /// <summary>
        /// AutoType sits at 50 and the shape options follow from 51, apart from the lower-numbered
        /// types.
        /// </summary>
        [LocDisplayName((int)Strings.ID.objecttype_AutoType)]
        AutoType = 50,

        [LocDisplayName((int)Strings.ID.objecttype_DiagonalHipGirder)]
        DiagonalHipGirder = 51,

        [LocDisplayName((int)Strings.ID.objecttype_HalfHip)]
        HalfHip = 52,

        [LocDisplayName((int)Strings.ID.objecttype_Hip)]
        Hip = 53,

        [LocDisplayName((int)Strings.ID.objecttype_Mono)]
        Mono = 54,

        [LocDisplayName((int)Strings.ID.objecttype_Piggyback)]
        Piggyback = 55,

        [LocDisplayName((int)Strings.ID.objecttype_PiggybackBase)]
        PiggybackBase = 56,

        [LocDisplayName((int)Strings.ID.objecttype_Scissor)]
        Scissor = 57,

        [LocDisplayName((int)Strings.ID.objecttype_Special)]
        Special = 58,

        [LocDisplayName((int)Strings.ID.objecttype_CeilingJoist)]
        CeilingJoist = 59,

        [LocDisplayName((int)Strings.ID.objecttype_HangingBeam)]
        HangingBeam = 60,

        [LocDisplayName((int)Strings.ID.objecttype_ParapetAttachment)]
        ParapetAttachment = 61,
        // Part 088's template trusses: a truss with wood verticals, and a truss whose type the
        // auto-frame decides.
        WoodVert = 62,
        AutoFrame = 63,
        // Part 088: the gable truss an outlooker set makes at a verge, and a container that makes
        // no truss (the gable framing's sprocket members).
        Gable = 64,
        NoneTruss = 65,
    }

    /// <summary>
    /// Stacked chord types
    /// </summary>
    public enum TrussStackedChordType
    {
        [LocDisplayName((int)Strings.ID.trussstackedchordtype_None)]
        None = 0,

        [LocDisplayName((int)Strings.ID.trussstackedchordtype_EndOnly)]
        EndOnly = 1,

        /// <summary>
        /// Shown only under the DebugTest configuration, but the value 2 is still valid and may
        /// arrive from stored data.
        /// </summary>
        [LocDisplayName((int)Strings.ID.trussstackedchordtype_PartialChord)]
        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.DebugTest)]
        PartialChord = 2,

        [LocDisplayName((int)Strings.ID.trussstackedchordtype_EntireChord)]
        EntireChord = 3,
    }

    /// <summary>
    /// Vertical End Detail types.
    /// </summary>
    public enum VerticalEndDetailTypes
    {
        [LocDisplayName((int)Strings.ID.verticaldetailtypes_OffsetVertical)]
        OffsetEndVertical = 0,

        [LocDisplayName((int)Strings.ID.verticaldetailtypes_LegDown)]
        LegDown = 1,

        /// <summary>
        /// CutOut is offered only under DebugTest; value 2 stays reserved for it in every
        /// configuration.
        /// </summary>
        [LocDisplayName((int)Strings.ID.verticaldetailtypes_CutOut)]
        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.DebugTest)]
        CutOut = 2,

        [LocDisplayName((int)Strings.ID.verticaldetailtypes_Custom)]
        Custom = 3,

        /// <summary>
        /// None is 4 here rather than 0, so the default value of this enum is OffsetEndVertical,
        /// not None.
        /// </summary>
        [LocDisplayName((int)Strings.ID.verticaldetailtypes_None)]
        None = 4,

        [LocDisplayName((int)Strings.ID.verticaldetailtypes_BoxGutterWithWeb)]
        BoxGutterWithWeb = 5,
        // Read by the truss display properties (part 318) under these names.
        TrussOffset,
    }

    /// <summary>
    /// Vertical Pitch Break Detail types
    /// </summary>
    public enum VerticalPitchBreakDetailTypes
    {
        /// <summary>
        /// Shares its display strings with VerticalEndDetailTypes, but Custom is 1 here and 3
        /// there, so the two enums cannot be converted by number.
        /// </summary>
        [LocDisplayName((int)Strings.ID.verticaldetailtypes_OffsetVertical)]
        Offset = 0,

        [LocDisplayName((int)Strings.ID.verticaldetailtypes_Custom)]
        Custom = 1,
    }
}
