namespace LormeNix.Serialization.Truss
{
    //Changes to the girder type enum should propagate into:
    //		HPS truss.txd HPSPrgm ARPHIPPRGM.cs testing
    //      HOST? teksW LYT & CP files for [membaddsf]
    public enum GirderType
    {
        /// <summary>
        /// Implicit numbering from StdGirder 0 to TraditionalHipGirder 16; a new type goes at the
        /// end or every later code shifts.
        /// </summary>
        StdGirder = 0, NonStdGirder, PrimeHip, DutchHip, CornerGirder, CaliforniaHip,
        CaliforniaPH, CaliforniaSub, AtlanticHip, ComGirder,
        FlyingRafterHip, FlyingRafterHalfHip, IntermediateGirderInFlyingRafterHip,
        CaliforniaSubHalf, CaliforniaPHHalf, IntermediateHalfGirderInFlyingRafterHip,
        TraditionalHipGirder,
    }
}
