namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The kinds of a custom component's cripple: how the assembly is built (through cripple, built
    /// in place, bearing cripple, blocking panel), the region it fills (top, bottom, filler cripple,
    /// nailer) and the shoulder stud it stands for (king, jack, valley). Written from part 204's
    /// callers (the custom component and its cripple and shoulder pieces).
    /// </summary>
    public enum CrippleType
    {
        TopCripple,
        BottomCripple,
        FillerCripple,
        Nailer,
        ThroughCripple,
        BuiltInPlace,
        BearingCripple,
        BlockingPanel,
        King,
        Jack,
        Valley
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a custom component cripple's top nailer meets the shoulders beside it: it stops at
    /// them, it runs on over the shoulder members, or the shoulder's jamb runs through it.
    /// </summary>
    public enum NailerOverShoulderOptions
    {
        None,
        RunNailerThrough,
        RunJamThrough
    }
}
