namespace LormeNix.Materials.Common
{
    /// <summary>Enumeration of trusss and rafter tiedown group type.
    /// Elements are hardcoded in schema so just define enum values to match.</summary>

    public enum TrussAndRafterTiedownGroupType
    {
        /// <summary>
        /// None is 0 and the rest are positional, up to MasonryUpliftConnector at 8; append only.
        /// </summary>
        None = 0,
        TrussAnchor,
        HurricaneSeismicAnchor,
        HurricaneGussetAngle,
        GirderTiedown,
        MoistureBarrierPlate,
        UpliftGirderTie,
        HurricaneRetroFitConnector,
        MasonryUpliftConnector
    }
}
