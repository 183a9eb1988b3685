/*
 * Detail types are grouped by numeric range: floor details from 1 to 15, roof end details from 100
 * to 108, a second roof group from 200 to 217, and Custom at 300, with Undefined as zero.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TrussDetailType
    {
        /// <summary>
        /// This is the zero default and matches no real detail.
        /// </summary>
        Undefined = 0,
        FloorBottomChordEnd = 1,
        FloorTopChordEnd = 2,
        FloorBottomChordIntermediate = 3,
        FloorTopChordIntermediate = 4,
        FloorCantileverEnd = 5,
        FloorStrongback = 6,
        FloorChase = 7,
        FloorFlushEnd = 8,
        FloorTopKey = 9,
        FloorBottomKey = 10,
        FloorTopChordStep = 11,
        FloorWebbingDetail = 12,
        FloorLoadSupport = 13,
        FloorBlockBearingEnd = 14,
        FloorBottomChordBearingEnd = 15,
        /// <summary>
        /// The roof range starts at 100, leaving 16 to 99 unassigned after the last floor detail.
        /// </summary>
        RoofHeelEnd = 100,
        RoofVerticalEnd = 101,
        RoofTopChordEnd = 102,
        RoofBottomChordEnd = 103,
        RoofOverhangEnd = 104,
        RoofRafterHeelEnd = 105,
        RoofVerticalStep = 106,
        RoofNorthlightOverhangEnd = 107,
        RoofFlushEnd = 108,
        /// <summary>
        /// From 200 the numbering runs without gaps to RoofInteriorPeak at 217, and it includes
        /// entries without PosiStrut in their names, such as TieDown at 211 and RoofTopKey at 212.
        /// </summary>
        RoofPosiStrutBottomChordBearingLowEnd = 200,
        RoofPosiStrutBottomChordBearingHighEnd = 201,
        RoofPosiStrutTopChordBearingLowEnd = 202,
        RoofPosiStrutTopChordBearingHighEnd = 203,
        RoofPosiStrutCantileverDetailLowEnd = 204,
        RoofPosiStrutCantileverDetailHighEnd = 205,
        RoofPosiStrutFlushDetailLowEnd = 206,
        RoofPosiStrutFlushDetailHighEnd = 207,
        RoofPosiStrutBottomChordBearingIntermediate = 208,
        RoofPosiStrutTopChordBearingIntermediate = 209,
        RoofBottomChordBearingSupport = 210,
        TieDown = 211,
        RoofTopKey = 212,
        RoofBottomKey = 213,
        RoofRafterEnd = 214,
        RoofBeamPocket = 215,
        RoofPosiStrutWebbingDetail = 216,
        RoofInteriorPeak = 217,
        /// <summary>
        /// Custom at 300 stands apart from both numbered groups, leaving 218 to 299 unassigned.
        /// </summary>
        Custom = 300
    }
}
