namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The load case kinds a loading standard offers (parts 208 and 209 filter and label them),
    /// with the values those parts name.
    /// </summary>
    public enum LoadCaseType
    {
        Snow_S,
        GroundSnow,
        LSnow,
        LdSnow1,
        LdSnow2,
        LuSnow,
        Rain_R,
        Wind_W,
        CladdingWind_Wa,
        Earthquake_E,
        Seismic1,
        Seismic2,
        Temperature_T,
        StandbyPower_Pe,
        TimberFire_Fa,
        TimberFire_Fm,
        Tornado_SPGN_Vz,
        Tornado_SPGN_Vr,
        Tornado_SPGN_Vrz,
        Tornado_Pdp,
        Tornado_I_Vz,
        Tornado_I_Vr,
        Tornado_I_Vrz,
    }
}
