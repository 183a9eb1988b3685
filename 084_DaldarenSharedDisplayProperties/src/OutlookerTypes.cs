namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The kinds of outlooker framing set, which no part declares (the outlooker entities of part 004
    /// and the outlooker input command of part 088 tell them apart); only the kinds they name.
    /// </summary>
    public enum OutlookerSetType
    {
        Standard,
        Outrigger,
        Cantilevered,
        Ladder,
        Leanto,
        Piggyback,
        Verge,
        VergeSprocket,
        Vergeside,
        PURLIN,
        THREEQUARTERPURLIN,
        COMMONWALL,
        ParapetWall
    }

    /// <summary>
    /// The fascia at an outlooker set's eave or rake: none, a structural fascia, a lean-to fascia or a
    /// flat one (parts 004 and 088).
    /// </summary>
    public enum OutlookerFasciaType
    {
        None,
        Structural,
        Lean,
        FLAT
    }
}
