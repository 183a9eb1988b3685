namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The group of a holdown; the values are those of the catalogue's HoldownGroupType.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    public enum HoldownGroupEnum
    {
        None,
        PurlinAnchor,
        FoundationStrap,
        ColdFormedSteelHoldown,
        TensionTies,
        PredeflectedHoldown,
        Holdown,
        ConcreteAngle,
        AnchorTie,
        ContinuityTie,
    }
}
