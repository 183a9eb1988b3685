namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The group of a truss or rafter tiedown; the values are those of the catalogue's
    /// TrussAndRafterTiedownGroupType.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    public enum TrussAndRafterTiedownGroupEnum
    {
        None,
        TrussAnchor,
        HurricaneSeismicAnchor,
        HurricaneGussetAngle,
        GirderTiedown,
        MoistureBarrierPlate,
        UpliftGirderTie,
        HurricaneRetroFitConnector,
        MasonryUpliftConnector,
    }
}
