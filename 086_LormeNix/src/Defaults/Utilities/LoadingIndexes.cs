namespace LormeNix.Defaults.Utilities
{
    /// <summary>
    /// The load combination reductions the loading choices offer; each value is the number stored in
    /// the settings (part 226's lists give the same numbers).
    /// </summary>
    public enum LoadingLoadCombinationReduction
    {
        LLC_Standard_No_Reduction = 0,
        LLC_Mult_Live_Load_Reduction = 1,
        LLC_Mult_LL_Red__Wind__Liv_ = 2,
        LLC_Mult_LL_Red___all_comb_ = 3
    }

    /// <summary>
    /// The wind speed choices, in the order of the velocity tables' columns (the HUD table holds the
    /// first three).
    /// </summary>
    public enum WindSpeed
    {
        WIND_SPEED_Hurricane,
        WIND_SPEED_High,
        WIND_SPEED_Medium,
        WIND_SPEED_Slow,
        WIND_SPEED_Custom
    }

    /// <summary>
    /// The columns of the exposure tables: alpha, Zg, D0.
    /// </summary>
    public enum WindLoadIndex
    {
        wli_ALPHA,
        wli_ZG,
        wli_D0
    }

    /// <summary>
    /// The columns of the snow exposure factor tables: exposed, not exposed.
    /// </summary>
    public enum SnowTerrainExposureIndex
    {
        eTE_CE_EXP,
        eTE_CE_NO_EXP
    }
}
