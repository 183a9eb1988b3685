/*
 * Declares two enums for truss display properties. TrussMaterialTypes names a truss's material
 * category, and TrussMemberTypes is a set of bit flags naming member kinds. Most members carry a
 * LocDisplayName attribute whose string ID selects that value's localized display name. Material
 * values are numbered implicitly in declaration order. Each member value takes a single bit, so
 * several can be combined in one int.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A enum for the truss material types
    /// </summary>
    public enum TrussMaterialTypes
    {
        /// <summary>
        /// No values are given, so members count up from 0 in declaration order. RoofTruss is 0,
        /// which is also the value of an uninitialized field, and ValleyRafter is 18. Inserting or
        /// reordering a member renumbers every member after it.
        /// </summary>
        [LocDisplayName((int)Strings.ID.trussmaterialtypes_RoofTruss)]
        RoofTruss,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_Girder)]
        Girder,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_Valley)]
        Valley,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_PiggyBack)]
        PiggyBack,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_GableTruss)]
        Gable,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_JackTruss)]
        Jack,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_DiagonalHipGirder)]
        DiagonalHipGirder,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_Rafter)]
        Rafter,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_KingPostTruss)]
        CeilingJoist,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_Attic)]
        Attic,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_CaliforniaTruss)]
        California,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_LayinGableTruss)]
        LayinGable,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_HipBoard)]
        HipBoard,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_BlockingTruss)]
        BlockingTruss,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_VergeSprocket)]
        VergeSprocket,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_HangingBeam)]
        HangingBeam,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_PosiStrutRoof)]
        PosiStrutRoof,

        [LocDisplayName((int)Strings.ID.trussmaterialtypes_ParapetAttachmentTruss)]
        ParapetAttachment,
        
        /// <summary>
        /// The members after ValleyRafter carry no LocDisplayName. Common is 19 and Multiply is 20,
        /// so kGeometricLines, set to Multiply + 1, is 21, the same number it would get implicitly.
        /// </summary>
        [LocDisplayName((int)Strings.ID.trussmaterialtypes_ValleyRafter)]
        ValleyRafter,
        // Read by the truss display properties (part 318) under these names.
        Common,
        // Part 088: a multi-ply material (a lay-in gable truss takes the one most like it), and its
        // name of the lay-in gable.
        Multiply,
        // Part 088's names of the outlooker framing's (verge sprocket) materials, whose overhang and
        // span members the outlooker and gable framing sets take, and the geometric lines' material
        // set (a parapet's members).
        kGeometricLines = Multiply + 1
    }

    /// <summary>
    /// An enum for the truss member types
    /// </summary>
    [Flags]
    public enum TrussMemberTypes : int
    {
        /// <summary>
        /// (1 &lt;&lt; 0) - 1 is 0, meaning no bits are set. Enum.HasFlag(None) returns true for
        /// every value, so test for None with equality instead.
        /// </summary>
        None = ((1 << 0) - 1),

        /// <summary>
        /// Each member owns one bit, so a mask such as TopChord | Web is 1 | 4 = 5. A member is
        /// tested with (mask &amp; Web) != 0.
        /// </summary>
        [LocDisplayName((int)Strings.ID.trussmembertypes_TopChord)]
        TopChord = (1 << 0),

        [LocDisplayName((int)Strings.ID.trussmembertypes_BottomChord)]
        BottomChord = (1 << 1),

        [LocDisplayName((int)Strings.ID.trussmembertypes_Web)]
        Web = (1 << 2),

        [LocDisplayName((int)Strings.ID.trussmembertypes_GableStud)]
        GableStud = (1 << 3),

        [LocDisplayName((int)Strings.ID.trussmembertypes_Block)]
        Block = (1 << 4),

        [LocDisplayName((int)Strings.ID.trussmembertypes_FillerChord)]
        FillerChord = (1 << 5),

        [LocDisplayName((int)Strings.ID.trussmembertypes_FillerWeb)]
        FillerWeb = (1 << 6),

        [LocDisplayName((int)Strings.ID.trussmembertypes_TurboWeb)]
        TurbOWeb = (1 << 7),

        [LocDisplayName((int)Strings.ID.trussmembertypes_LeftSlider)]
        LeftSlider = (1 << 8),

        [LocDisplayName((int)Strings.ID.trussmembertypes_RightSlider)]
        RightSlider = (1 << 9),

        [LocDisplayName((int)Strings.ID.trussmembertypes_LeftWedge)]
        LeftWedge = (1 << 10),

        [LocDisplayName((int)Strings.ID.trussmembertypes_RightWedge)]
        RightWedge = (1 << 11),

        [LocDisplayName((int)Strings.ID.trussmembertypes_Wall)]
        Wall = (1 << 12),

        /// <summary>
        /// These two take bits 22 and 23 even though they are declared before bit 14. No member
        /// here uses bit 13, so a new member must pick a bit not already listed in this enum.
        /// </summary>
        [LocDisplayName((int)Strings.ID.trussmembertypes_LowerRafter)]
        LowerRafter = (1 << 22),

        [LocDisplayName((int)Strings.ID.trussmembertypes_UpperRafter)]
        UpperRafter = (1 << 23),

        [LocDisplayName((int)Strings.ID.trussmembertypes_Rafter)]
        Rafter = (1 << 14),

        [LocDisplayName((int)Strings.ID.trussmembertypes_CeilingJoist)]
        CeilingJoist = (1 << 15),

        [LocDisplayName((int)Strings.ID.trussmembertypes_CollarTie)]
        CollarTie = (1 << 16),

        [LocDisplayName((int)Strings.ID.trussmembertypes_TailEndTC)]
        TailEndTC = (1 << 17),

        [LocDisplayName((int)Strings.ID.trussmembertypes_TailEndBC)]
        TailEndBC = (1 << 18),

        [LocDisplayName((int)Strings.ID.trussmembertypes_Ledger)]
        Ledger = (1 << 19),

        [LocDisplayName((int)Strings.ID.trussmembertypes_TrucGirderInterTC)]
        TrucGirderInterTC = (1 << 20),

        [LocDisplayName((int)Strings.ID.trussmembertypes_TopChordHeel)]
        TopChordHeel = (1 << 21),

        [LocDisplayName((int)Strings.ID.trussmembertypes_VergeSprocketOverhang)]
        VergeSprocketOverhang = (1 << 24),

        [LocDisplayName((int)Strings.ID.trussmembertypes_VergeSprocketSpan)]
        VergeSprocketSpan = (1 << 25),

        /// <summary>
        /// PosiStrut's bit 26 is the highest used. Bits up to 30 stay positive in this int-backed
        /// enum, while 1 &lt;&lt; 31 would give a negative value.
        /// </summary>
        [LocDisplayName((int)Strings.ID.trussmembertypes_PosiStrut)]
        PosiStrut = (1 << 26),

    }
}
