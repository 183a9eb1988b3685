namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The load cases that load types fall into. A load combination's factors are listed in this
    /// order, so a factor array { 0, 1, 0, 0.5, 0 } is live plus half snow.
    /// </summary>
    public enum LoadCase
    {
        Dead,
        Live,
        LiveRoof,
        Snow,
        Wind,
        // The tributary case of the single member design engine (part 184), past the factor arrays
        // (factor 0).
        Trib = 10,
        // The kinds that its shear checks sort concentrated and side loads into; each is the index
        // of its factor in the factors those checks take (dead, live, snow, wind, tributary):
        // gravity and uplift loads take the dead factor, lateral ones the wind factor, connection
        // and other loads the tributary one.
        Gravity = 0,
        Uplift = 0,
        Lateral = 3,
        LateralWithoutZ = 3,
        Connection = 4,
        None = 4,
        // Part 186's names: the floor live load is the live load, the roof live load the roof's.
        FloorLive = Live,
        RoofLive = LiveRoof
    }
}
