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
        WIND_NOT_DEFINED = 0,
        WIND_ASCE_CC_93 = 1,
        WIND_ASCE_MWFRS_93 = 2,
        WIND_ASCE_CC_95 = 3,
        WIND_ASCE_MWFRS_95 = 4,
        WIND_ASCE_CC_98 = 5,
        WIND_ASCE_MWFRS_98 = 6,
        WIND_ASCE_HYBRID_93 = 7,
        WIND_ASCE_HYBRID_95 = 8,
        WIND_ASCE_HYBRID_98 = 9,
        WIND_ASCE_CC_02 = 10,
        WIND_ASCE_MWFRS_02 = 11,
        WIND_ASCE_HYBRID_02 = 12,
        WIND_ASCE_CC_05 = 13,
        WIND_ASCE_MWFRS_05 = 14,
        WIND_ASCE_HYBRID_05 = 15,
        WIND_ASCE_MWFRS_ALL_HEIGHTS_02 = 16,
        WIND_ASCE_MWFRS_ALL_HEIGHTS_05 = 17,
        WIND_ASCE_HYBRID_ALL_HEIGHTS_02 = 18,
        WIND_ASCE_HYBRID_ALL_HEIGHTS_05 = 19,
        WIND_HUD_CC = 20,
        WIND_ASCE_CC_10 = 21,
        WIND_ASCE_MWFRS_10 = 22,
        WIND_ASCE_MWFRS_ALL_HEIGHTS_10 = 23,
        WIND_ASCE_HYBRID_10 = 24,
        WIND_ASCE_HYBRID_ALL_HEIGHTS_10 = 25,
        WIND_NBCC_CC_95 = 26,
        WIND_NBCC_MWFRS_95 = 27,
        WIND_NBCC_CC_05 = 28,
        WIND_NBCC_MWFRS_05 = 29,
        WIND_NBCC_CC_10 = 30,
        WIND_NBCC_MWFRS_10 = 31,
        WIND_NBCC_CC_15 = 32,
        WIND_NBCC_MWFRS_15 = 33,
        WIND_ASCE_CC_16 = 34,
        WIND_ASCE_MWFRS_16 = 35,
        WIND_ASCE_MWFRS_ALL_HEIGHTS_16 = 36,
        WIND_ASCE_HYBRID_16 = 37,
        WIND_ASCE_HYBRID_ALL_HEIGHTS_16 = 38,
        WIND_NBCC_CC_20 = 39,
        WIND_NBCC_MWFRS_20 = 40,
        WIND_ASCE_CC_22 = 41,
        WIND_ASCE_HYBRID_22 = 42,
        WIND_ASCE_MWFRS_22 = 43,
        WIND_ASCE_MWFRS_ALL_HEIGHTS_22 = 44,
        WIND_ASCE_HYBRID_ALL_HEIGHTS_22 = 45,
        WIND_NBCC_CC_25 = 46,
        WIND_NBCC_MWFRS_25 = 47,
        WIND_NBCC_HYBRID_20 = 48,
        WIND_NBCC_HYBRID_25 = 49,
    }
}
