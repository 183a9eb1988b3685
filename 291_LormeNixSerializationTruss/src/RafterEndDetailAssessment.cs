/*
 * Seven end-detail enums for roof members, each numbered from 0 in declaration order, so shared
 * names need not share values.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RoofTopChordEndDetailTypes
    {
        LedgerPocket,
        CutOut,
        None
    }

    /// <summary>
    /// LedgerPocket and CutOut match the top chord enum at 0 and 1, but None is 3 here.
    /// </summary>
    public enum RoofBottomChordEndDetailTypes
    {
        LedgerPocket,

        CutOut,

        LegDown,

        None
    }

    public enum RoofHeelEndDetailTypes
    {
        Auto,

        /// <summary>
        /// (FP/FV/FP2V/FPSV)
        /// </summary>
        OffsetEndVertical,

        /// <summary>
        /// LD/HOWE LD
        /// </summary>
        LegDown,

        Wedge,

        PartialTCSlider,

        FullTCSlider,

        PartialBCSlider,

        FullBCSlider,

        Custom,

        /// <summary>
        /// Value 9, so BoxGutterWithWeb and both web sliders take 10 to 12.
        /// </summary>
        None,

        BoxGutterWithWeb,

        FullTopWebSlider,

        FullBottomWebSlider

    }

    public enum RoofVerticalEndDetailTypes
    {
        OffsetEndVertical,
        LegDown,
        CutOut,
        /// <summary>
        /// None is 3 here, below BoxGutterWithWeb, and LegDown is 1, not 2 as in the heel enum.
        /// </summary>
        None,
        BoxGutterWithWeb
    }

    public enum RoofNonEndVerticalHeelTypes
    {
        Standard,

        Girder,

        Birdsmouth,

        TaperCut,

        ButterflyCut,
    }

    public enum RoofOverhangEndDetailType
    {
        Square,

        Plumb,

        Level,

        SquareInOrDoubleCut
    }

    public enum RoofRafterEndDetailType
    {
        Plumb,

        Level,

        Angle,
    }
}
