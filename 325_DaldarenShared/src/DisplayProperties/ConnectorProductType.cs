namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The kind of product a connector is (part 054's hanger engines price it and pick the supporter
    /// kind by it).
    /// </summary>
    public enum ConnectorProductType
    {
        Hanger,
        Top3FlangeJoistHanger,
        // Part 197's holdowns in a wood wall.
        Holdown,
        // Part 186's connector kinds: a THD anchor, a cut-back, a saddle, and a hanger in or on a
        // member.
        THD,
        CutBack,
        Saddle,
        HangerInMember,
        HangerOnMember
    }
}
