/*
 * Lists numbered country codes, not flags, from CTRY_UNKNOWN -1 to China_SI 19; because 0 is
 * CTRY_UK, an unassigned value reads as the UK, not as unknown.
 */
namespace LormeNix.ConnectionDesign.Interfaces
{
    public enum MANAGED_CTRY_CODE
    {
        CTRY_UNKNOWN = -1,
        CTRY_UK = 0,
        CTRY_CZ = 1,
        CTRY_DEN = 2,
        CTRY_FIN = 3,
        CTRY_FRA = 4,
        CTRY_GER = 5,
        CTRY_NOR = 6,
        CTRY_SA = 7,
        CTRY_SWE = 8,
        CTRY_SAU = 9,
        CTRY_ROM = 10,
        CTRY_RUS = 11,
        CTRY_TUR = 12,
        MANAGED_CTRY_CODE_USA = 13,
        MANAGED_CTRY_CODE_CANADA = 14,
        CTRY_AUS = 15,
        CTRY_NZL = 16,
        /// <summary>
        /// This shares value 0 with CTRY_UK, so ToString on that value may return either name.
        /// </summary>
        UnitedKingdom = CTRY_UK,
        Mexico = 17,
        Brazil = 18,
        China_SI = 19
    }
}
