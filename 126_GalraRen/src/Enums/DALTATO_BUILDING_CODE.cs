/*
 * Numbers building codes in two blocks, US from 20 and Canada from 40, each bounded by FIRST and
 * LAST aliases.
 */
namespace GalraRen.Enums
{
    public enum DALTATO_BUILDING_CODE
    {
        DALTATO_BUILDING_CODE_INVALID = 0,

        DALTATO_US_FIRST = 20,
        DALTATO_IBC_2012 = DALTATO_US_FIRST,
        /// <summary>
        /// Implicit values continue from the aliased member, giving 21 and 22, so US_LAST is 22 and
        /// CA_LAST is 42.
        /// </summary>
        DALTATO_IBC_2015,
        DALTATO_IBC_2018,
        DALTATO_US_LAST = DALTATO_IBC_2018,

        DALTATO_CA_FIRST = 40,
        DALTATO_NBCC_2010 = DALTATO_CA_FIRST,
        DALTATO_NBCC_2015,
        DALTATO_NBCC_2020,
        DALTATO_CA_LAST = DALTATO_NBCC_2020,
    }
}
