namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// The roof deflection load sets of the United States settings, numbered as the deflection
    /// minimum lookup reads them: set 0 is the live load set, then the four live load sets of the
    /// roof and top chord live load rules.
    /// </summary>
    public enum RoofLoadSet
    {
        LrlRtlLive1 = 1,
        LrlRtlLive2 = 2,
        LrlRtlLive3 = 3,
        LrlRtlLive4 = 4
    }

    /// <summary>
    /// The load set ahead of the roof sets: the live load (index) set.
    /// </summary>
    public enum ExtraRoofLoadSet
    {
        LLI = 0
    }

    /// <summary>
    /// The deflection limits the United States settings distinguish, in the order of the deflection
    /// parameters (member limits before the long-term and horizontal ones).
    /// </summary>
    public enum BCINDEX
    {
        DEFL_LIVE = 0,
        DEFL_TOT = 1,
        AFBR_LR = 2,
        AFBR_TR = 3,
        AFBR_LMTD = 4,
        DEFL_LDAD_LIVE = 5,
        PERP_DEFL = 8
    }
}
