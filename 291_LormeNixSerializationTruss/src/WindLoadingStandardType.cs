namespace LormeNix.Serialization.Truss
{
    /* Values must match what's in the Masas Data Dictionary -- ***DO NOT EDIT*** */
    /// <summary>
    /// WIND_ASCE_HIGHRISE_76 - No Longer Supported
    /// WIND_ASCE_HYBRID_76 - No Longer Supported
    /// WIND_ASCE_71 - No Longer Supported
    /// WIND_ASCE_99 - No Longer Supported
    /// WIND_ASCE_16 - ASCE 7-16
    /// WIND_ASCE_22 - ASCE 7-22
    /// WIND_NBCC_25 - National Building Code of Canada 2025
    /// </summary>
    public enum WindLoadingStandardType
    {
        // User definted Wind load line - use when there is multiple classes in the inp file.
        WIND_USER_DEF = -1,
        WIND_NOT_DEFINED = (int)0,
        WIND_ASCE_CC_93 = (int)1,
        WIND_ASCE_MWFRS_93 = (int)2,
        WIND_ASCE_CC_95 = (int)3,
        WIND_ASCE_MWFRS_95 = (int)4,
        WIND_ASCE_CC_98 = (int)5,
        WIND_ASCE_MWFRS_98 = (int)6,
        WIND_ASCE_HYBRID_93 = (int)7,
        WIND_ASCE_HYBRID_95 = (int)8,
        WIND_ASCE_HYBRID_98 = (int)9,
        WIND_ASCE_CC_02 = (int)10,
        WIND_ASCE_MWFRS_02 = (int)11,
        WIND_ASCE_HYBRID_02 = (int)12,
        WIND_ASCE_CC_05 = (int)13,
        WIND_ASCE_MWFRS_05 = (int)14,
        WIND_ASCE_HYBRID_05 = (int)15,
        WIND_ASCE_MWFRS_ALL_HEIGHTS_02 = (int)16,
        WIND_ASCE_MWFRS_ALL_HEIGHTS_05 = (int)17,
        WIND_ASCE_HYBRID_ALL_HEIGHTS_02 = (int)18,
        WIND_ASCE_HYBRID_ALL_HEIGHTS_05 = (int)19,
        WIND_HUD_CC = (int)20,
        WIND_ASCE_CC_10 = (int)21,
        WIND_ASCE_MWFRS_10 = (int)22,
        WIND_ASCE_MWFRS_ALL_HEIGHTS_10 = (int)23,
        WIND_ASCE_HYBRID_10 = (int)24,
        WIND_ASCE_HYBRID_ALL_HEIGHTS_10 = (int)25,
        WIND_NBCC_CC_95 = (int)26,
        WIND_NBCC_MWFRS_95 = (int)27,
        WIND_NBCC_CC_05 = (int)28,
        WIND_NBCC_MWFRS_05 = (int)29,
        WIND_NBCC_CC_10 = (int)30,
        WIND_NBCC_MWFRS_10 = (int)31,
        WIND_NBCC_CC_15 = (int)32,
        WIND_NBCC_MWFRS_15 = (int)33,
        WIND_ASCE_CC_16 = (int)34,
        WIND_ASCE_MWFRS_16 = (int)35,
        WIND_ASCE_MWFRS_ALL_HEIGHTS_16 = (int)36,
        WIND_ASCE_HYBRID_16 = (int)37,
        WIND_ASCE_HYBRID_ALL_HEIGHTS_16 = (int)38,
        WIND_NBCC_CC_20 = (int)39,
        WIND_NBCC_MWFRS_20 = (int)40,
        WIND_ASCE_CC_22 = (int)41,
        WIND_ASCE_HYBRID_22 = (int)42,
        WIND_ASCE_MWFRS_22 = (int)43,
        WIND_ASCE_MWFRS_ALL_HEIGHTS_22 = (int)44,
        WIND_ASCE_HYBRID_ALL_HEIGHTS_22 = (int)45,
        WIND_NBCC_CC_25 = (int)46,
        WIND_NBCC_MWFRS_25 = (int)47,
        WIND_NBCC_HYBRID_20 = (int)48,
        WIND_NBCC_HYBRID_25 = (int)49,
    }
}
