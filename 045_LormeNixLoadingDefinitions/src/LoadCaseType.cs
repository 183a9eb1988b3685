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
        // The primary wind cases, one a wind direction (part 209 offers the intercardinal ones
        // only with four wind directions), and their alternatives.
        Wind_Primary_North,
        Wind_Primary_South,
        Wind_Primary_East,
        Wind_Primary_West,
        Wind_Primary_NorthEast,
        Wind_Primary_SouthEast,
        Wind_Primary_SouthWest,
        Wind_Primary_NorthWest,
        Wind_AlternativePrimary_North,
        Wind_AlternativePrimary_South,
        Wind_AlternativePrimary_East,
        Wind_AlternativePrimary_West,
        Wind_AlternativePrimary_NorthEast,
        Wind_AlternativePrimary_SouthEast,
        Wind_AlternativePrimary_SouthWest,
        Wind_AlternativePrimary_NorthWest,
        // The secondary wind envelopes (external and internal pressure signs) and the primary
        // tornado cases, one a wind direction, that part 208 filters and labels.
        Wind_Secondary_Envelope_ExtPos_IntPos,
        Wind_Secondary_Envelope_ExtPos_IntNeg,
        Wind_Secondary_Envelope_ExtNeg_IntPos,
        Wind_Secondary_Envelope_ExtNeg_IntNeg,
        Tornado_Primary_North,
        Tornado_Primary_South,
        Tornado_Primary_East,
        Tornado_Primary_West,
        Tornado_Primary_NorthEast,
        Tornado_Primary_SouthEast,
        Tornado_Primary_SouthWest,
        Tornado_Primary_NorthWest,
        // The gravity kinds and the transfer wind envelopes that part 054's connector load
        // combinations sort bearing loads by.
        Dead,
        Live,
        RoofLive,
        RoofLiveBlackThermal,
        Storage,
        Partition,
        Wind_Secondary_LT_Envelope_ExtPos_IntPos,
        Wind_Secondary_LT_Envelope_ExtPos_IntNeg,
        Wind_Secondary_LT_Envelope_ExtNeg_IntPos,
        Wind_Secondary_LT_Envelope_ExtNeg_IntNeg,
    }
}
