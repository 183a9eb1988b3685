/*
 * Bracing kinds coded in bands of hundreds: below 100 the BT_NONE group, the 100s lateral, the
 * 200s in-plane, and 1000 unknown. An unassigned member takes the previous value plus one, so
 * BT_LAT_STABILIZER_TC_ONLY is 121 and BT_IP_ELIMINATOR_DOUBLE is 242. The values are plain codes,
 * not single bits.
 */
namespace LormeNix.Serialization.Truss
{
    public enum BracingTypeFlag
    {
        BT_NONE = 0,
        BT_NONE_WOOD = 10,
        BT_NONE_STABILIZER = 20,
        BT_NONE_TorI = 30,
        BT_NONE_ELIMINATOR = 40,
        BT_NONE_WEB_BRACE = 50,
        BT_NONE_SCAB_WEB_BRACE = 60,
        BT_LATERAL = 100,
        BT_LAT_WOOD = 110,
        BT_LAT_STABILIZER = 120,
        BT_LAT_STABILIZER_TC_ONLY,
        BT_LAT_STABILIZER_BC_ONLY,
        BT_IN_PLANE = 200,
        BT_IP_TorI = 230,
        BT_IP_T_BRACE,
        BT_IP_I_BRACE,
        BT_IP_ELIMINATOR = 240,
        BT_IP_ELIMINATOR_SINGLE,
        BT_IP_ELIMINATOR_DOUBLE,
        BT_IP_WEB_BRACE = 260,
        BT_IP_WEB_BRACE_APPLIED,
        BT_IP_SCAB_WEB_BRACE = 270,
        BT_IP_SCAB_WEB_BRACE_APPLIED,
        BT_UNKNOWN = 1000,
    }
}
