namespace Daldaren.Entity
{
    /// <summary>
    /// More lines of a truss's elevation: the marker drawn at a wall truss detail's place (part
    /// 204's wall truss detail). Part 215's truss design drawing names more of them.
    /// </summary>
    [System.Flags]
    public enum TrussElevationLineIdExt
    {
        Special = 1,

        /// <summary>The marks of a floor truss's webbing zones (part 215's elevation drawing).</summary>
        WebbingZone = 2,

        /// <summary>The warning of members of one material with different thicknesses (part 215's design information).</summary>
        InconsistentThicknessMembers = 4
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// The lines of a truss design's elevation that its design entities draw (part 215's dado cut:
    /// the cut's outline and the edge it is cut from).
    /// </summary>
    public enum TrussElevationLineIdExt2
    {
        DadoCuts,
        DadoCutOutSideEdge,
        // The temporary lines part 324's dado cuts command draws to click on.
        TrussTemporary,
        // The max truss and shipping height lines part 215's truss design drawing draws.
        MaxTrussHeight,
        MaxShippingHeight
    }
}
