namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The group of a concrete or masonry connector; the values are those of the catalogue's
    /// ConcreteAndMasonryGroupType.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    public enum ConcreteAndMasonryGroupEnum
    {
        None,
        JackPost,
        AnchorBolts,
        MasonryMetals,
        AdhesiveAndUndercutAnchoringSystems,
        DuctileUndercutAnchors,
        FoundationAnchor,
        ConcreteFormTies,
        GirderHanger,
        LaminatedBeamSeats,
        RetroPlate,
        Wedge,
        ThreadRod,
    }
}
