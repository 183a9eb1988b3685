namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a fascia's end is cut where a framing template places it (part 088's templates name the cuts
    /// by these names; the fascia managers that make the fascia take them).
    /// </summary>
    public enum FasciaCutType
    {
        None,
        Square,
        SingleBevel,
        DoubleBevel,
        Scruffy
    }
}
