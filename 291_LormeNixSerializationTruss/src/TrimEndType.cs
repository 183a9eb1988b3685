/*
 * Fourteen trim end types take implicit values 0 to 13, and only the first is set, so order fixes
 * every value; for example SOLID_2X6 is 10 and SOLID_2X12_WITH_VERTICAL_WEB is 13.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TrimEndType
    {
        MITEKTRIMMABLE_TYPE = 0,
        KENTTRIMMABLE_TYPE,
        TRIMFIT_I_Block_16,
        I_JOIST_16_5,
        I_JOIST_18,
        I_Joist_30,
        SOLID_2X10,
        SOLID_2X12,
        ROMARO_ROMBLOCK_16,
        ROMARO_ROMBLOCK_30,
        SOLID_2X6,
        SOLID_2X8,
        SOLID_2X10_WITH_VERTICAL_WEB,
        SOLID_2X12_WITH_VERTICAL_WEB
    }
}
