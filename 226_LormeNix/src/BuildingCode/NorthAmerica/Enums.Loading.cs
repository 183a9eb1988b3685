/*
 * Enumerations for North American truss loading and bearing choices: how a girder's load is
 * carried, corner and end framing, which side load comes from, top-chord bearing details, gap and
 * chord sizes, and wind zones and roof types. A value with a LocDisplayName attribute is tied to a
 * display-name string ID from DisplayNameStrings, and the untagged values have no such tie. A
 * member listed without an explicit number takes the previous value plus one. So in several enums
 * the later names continue the numbered run, and inserting or reordering a name shifts every value
 * after it.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.BuildingCode.NorthAmerica.Resources;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Only the first two values carry display-name tags. TopChordBottomChord (2),
    /// BottomChordTopChord (3) and the unnumbered names after them have none.
    /// </summary>
    public enum CarriedOnTypes
    {
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_CarriedOnTypeTopChord)]
        TopChordTopChord = 0,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_CarriedOnTypeBottomChord)]
        BottomChordBottomChord = 1,
        TopChordBottomChord = 2,
        BottomChordTopChord = 3,
        // Read by the girder load (part 278) under these names.
        FrontGirder,
        BothGirders,
        BackGirder,
        OnASpan,
    }

    /// <summary>
    /// None = 2 is listed last, so a default-initialized CeilingState reads Stiff rather than None.
    /// </summary>
    public enum CeilingState
    {
        Stiff = 0,
        Flexible = 1,
        None = 2,
    }

    public enum ChordLocEnum
    {
        Top = 0,
        Bottom = 1,
    }

    public enum CornerFramingTypes
    {
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_CornerFramingTypeOpenJackRafter)]
        OpenJackRafter = 0,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_CornerFramingTypeClosedJack)]
        ClosedJack = 1,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_CornerFramingTypeCornerRafterConv)]
        CornerRafterConv = 2,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_CornerFramingTypeCornerGirder)]
        CornerGirder = 3,
        // Read by the girder load (part 278) under these names.
        ASCE7Hip,
        ACIPH,
        ASCE7Regular,
        ACIRegular,
    }

    public enum EndJackTypes
    {
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_EndJackTypeOpenJackRafter)]
        OpenJackRafter = 0,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_EndJackTypePartialJack)]
        PartialJack = 1,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_EndJackTypeClosedJack)]
        ClosedJack = 2,
        // Read by the girder load (part 278) under these names.
        NoCollarsAtEnds,
        CollarAtLeftEndOnly,
        CollarAtRightEndOnly,
    }

    /// <summary>
    /// Both values are tagged, and EndOfOverhang is 0, so it is what a default-initialized field of
    /// this type holds.
    /// </summary>
    public enum FasciaBeamLocationTypes
    {
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_FasciaBeamLocationTypeEndOfOverhang)]
        EndOfOverhang = 0,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_FasciaBeamLocationTypeEndOfCantilever)]
        EndOfCantilever = 1,
    }

    public enum LoadFromTypes
    {
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_LoadFromTypeFrontside)]
        FrontSide = 0,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_LoadFromTypeBackside)]
        BackSide = 1,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_LoadFromTypeBothsides)]
        BothSides = 2,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.GirderLoadProps_LoadFromTypeTopEdge)]
        TopEdge = 3,
        // Read by the girder load (part 278) under these names.
        TrussTopChord,
        Inhierit,
        NonLivableRoof,
        ScissorRoof,
    }

    public enum LoadTypeUnitEnum
    {
        LTU_LBS = 0,
        LTU_PLF = 1,
    }

    public enum MeasureFromEnum
    {
        Left = 0,
        Right = 1,
    }

    public enum NoOfDiagonalWebs
    {
        One = 0,
        MoreThanOne = 1,
    }

    /// <summary>
    /// Top-chord bearing detail kinds, numbered 0 through 33 explicitly and then 34 through 87 by
    /// position. This is the type of JointDetailType in both the bearing joint info and the
    /// reaction limit query data.
    /// </summary>
    [Serializable]
    public enum TC_BEARING_DUP
    {
        TCE_GAP_END_WEB = 0,
        TCE_GAP_WEB = 1,
        TCE_WEB = 2,
        TCE_BLK_WEB = 3,
        TCE_END_BLK_WEB = 4,
        TCE_GAP_END = 5,
        TCE_END_BLK = 6,
        TCF_END_WEB = 7,
        TCF_END = 8,
        TCF_WEB = 9,
        TCF_BLK_WEB = 10,
        TCF_END_BLK_WEB = 11,
        TCF_END_BLK = 12,
        TC_POSI = 13,
        BC_TRIM_END = 14,
        TCE_CA_DETAIL1 = 15,
        TCE_CA_DETAIL2 = 16,
        TCE_CA_DETAIL3 = 17,
        TCE_CA_DETAIL4 = 18,
        TCE_CA_DETAIL5 = 19,
        TCE_CA_DETAIL6 = 20,
        TCE_CA_DETAIL7 = 21,
        TCF_CA_DETAIL1 = 22,
        TCF_CA_DETAIL2 = 23,
        TCF_CA_DETAIL3 = 24,
        TCF_CA_DETAIL4 = 25,
        TCF_CA_DETAIL5 = 26,
        TCF_CA_DETAIL6 = 27,
        TCF_CA_DETAIL7 = 28,
        TCF_CA_DETAIL8 = 29,
        TCF_CA_DETAIL9 = 30,
        TCF_CA_DETAIL10 = 31,
        /// <summary>
        /// NONE (32) and TC_UNIDENTIFIED (33) are separate values from TC_BEARING_NONE (37) and
        /// TC_BEARING_UNKNOWN (54) further down, so a test for "no detail" matches only the one it
        /// names.
        /// </summary>
        NONE = 32,
        TC_UNIDENTIFIED = 33,
        // Part 189's names (the North American truss helper's top chord bearing details), new values after the ones above.
        TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT, TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT_BLOC,
        TC_BEARING_FLAT_POSI_DIAG_ONLY_END_VRT_WB, TC_BEARING_NONE,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_2_NON_EV_VERT,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_DBL_NON_EV_VERT,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_END_VERT,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_END_VERT_POSI_DIAG,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_HVW_END_VERT,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_NON_V_END_VERT,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_NON_V_WSNA_END_VERT,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT_NEG_DIAG,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT_POSI_DIAG,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_V_END_VERT,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_V_WSNA_END_VERT,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_WSNA_END_VERT, TC_BEARING_ONE_BOT_ONE_TOP_SNAP_TIMB,
        TC_BEARING_ONE_BOT_ONE_TOP_SNAP_TIMB_BLOC, TC_BEARING_ONE_BOT_ONE_TOP_TIMB, TC_BEARING_UNKNOWN,
        /// <summary>
        /// TC_BLOCK is 55, so this line runs from 55 to 59.
        /// </summary>
        TC_BLOCK, TC_EMBRACED_BLOCK, TC_EMBRACED_BLOCK_END_VERT, TC_JOINT_AT_INTERIOR, TC_JOINT_NONE,
        TC_LUMBER_ON_FLAT_1_MBR, TC_LUMBER_ON_FLAT_1_MBR_1_VERT, TC_LUMBER_ON_FLAT_1_MBR_BOTTOM,
        TC_LUMBER_ON_FLAT_1_VERT_2_MBR, TC_LUMBER_ON_FLAT_2_VERTS, TC_LUMBER_ON_FLAT_2_VERTS_1_MBR,
        TC_LUMBER_ON_FLAT_2_VERTS_MBR, TC_PLATED_BLOCK_1_MBR, TC_PLATED_BLOCK_1_MBR_1_VERT,
        TC_PLATED_BLOCK_1_MBR_2_VERTS, TC_PLATED_BLOCK_2_MBR, TC_PLATED_BLOCK_2_VERTS, eBlockWL,
        eBlockWeb, eEndBLK, eEndPost, eEndPostBLK, eEndPostBlockWL, eEndPostWL, eEndPostWeb, eEndWL,
        /// <summary>
        /// The run ends with eWLPosi at 87; eNormalLargeGapWebs at the start of this line is 81.
        /// </summary>
        eNormalLargeGapWebs, eNormalWL, eNormalWebs, eNotBuildable, eNotTBG, eTrimEndMember, eWLPosi,
    }

    /// <summary>
    /// Values rise with the gap in the names, from 0 for ZeroInch to 4 for ThreeAndAHalf, and
    /// OverAllowedGap = 5 comes after the largest listed gap.
    /// </summary>
    public enum TopChordGap
    {
        ZeroInch = 0,
        HalfInch = 1,
        OneAndAHalf = 2,
        TwoAndAHalf = 3,
        ThreeAndAHalf = 4,
        OverAllowedGap = 5,
    }

    public enum TopChordSize
    {
        ThreeByTwo = 0,
        FourByTwo = 1,
        FiveByTwo = 2,
        SixByTwo = 3,
        /// <summary>
        /// Unknown = 4 comes after the four named sizes rather than at 0, so a default-initialized
        /// TopChordSize reads ThreeByTwo, not Unknown.
        /// </summary>
        Unknown = 4,
    }

    public enum TopologyShapeType
    {
        Plain = 0,
        TwoDimensionalHill = 1,
        TwoDimensionalEscarpment = 2,
        ThreeDimenasionalAxiSymmetricalHill = 3,
    }

    /// <summary>
    /// Trim-end kinds run 0 to 13 in listed order, which is not lumber-size order. SOLID_2X10 and
    /// SOLID_2X12 are 6 and 7, SOLID_2X6 and SOLID_2X8 are 10 and 11, and the WITH_VERTICAL_WEB
    /// pair is 12 and 13.
    /// </summary>
    public enum TrimEndTypeDup
    {
        MITEKTRIMMABLE_TYPE = 0,
        KENTTRIMMABLE_TYPE = 1,
        TRIMFIT_I_Block_16 = 2,
        I_JOIST_16_5 = 3,
        I_JOIST_18 = 4,
        I_Joist_30 = 5,
        SOLID_2X10 = 6,
        SOLID_2X12 = 7,
        ROMARO_ROMBLOCK_16 = 8,
        ROMARO_ROMBLOCK_30 = 9,
        SOLID_2X6 = 10,
        SOLID_2X8 = 11,
        SOLID_2X10_WITH_VERTICAL_WEB = 12,
        SOLID_2X12_WITH_VERTICAL_WEB = 13,
    }

    public enum WallAngle
    {
        ANGLE_90 = 0,
        ANGLE_45 = 1,
        ANGLE_0 = 2,
    }

    public enum WindZoneRoofType
    {
        /// <summary>
        /// A default-initialized WindZoneRoofType is Hip (0), not None, which is 3.
        /// </summary>
        Hip = 0,
        Gable = 1,
        MaxOfGableAndHip = 2,
        None = 3,
        // Read by the North American building codes (part 226) under these names.
        EndVertical,
        FlatRoof,
        MonoRoof,
        Parapet,
    }

    /// <summary>
    /// None = 0 here is the default value, unlike ZoneType, whose None is not zero.
    /// </summary>
    public enum ZoneSubType
    {
        None = 0,
        P = 1,
        E = 2,
        N = 3,
        R = 4,
        C = 5,
    }

    public enum ZoneType
    {
        One = 0,
        Two = 1,
        Three = 2,
        OnePrime = 3,
        Four = 4,
        /// <summary>
        /// Numbers follow the listed order, so OnePrime = 3 lies between Two and Four. The
        /// unnumbered None after Five becomes 6, and a default-initialized ZoneType reads One, not
        /// None.
        /// </summary>
        Five = 5,
        // Read by the North American building codes (part 226) under these names.
        None,
    }
}
