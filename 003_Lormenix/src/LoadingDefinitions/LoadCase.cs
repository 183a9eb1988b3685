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
        // Past the factor arrays (factor 0): the kinds that the single member design engine (part 184)
        // sorts the loads of its connection checks into, and its upper-case names of the first five.
        Gravity,
        Uplift,
        Lateral,
        LateralWithoutZ,
        Connection,
        Trib,
        None,
        DEAD = Dead,
        LIVE = Live,
        ROOFLIVE = LiveRoof,
        SNOW = Snow,
        WIND = Wind,
    }
}
