/*
 * Panel loading types with explicit values grouped by tens after the name prefix: TC uses 10 to
 * 19, BC 20 to 29, WEB 30 and 31, IC 40 to 47, other and fictive 50 and 51, and plane-specific
 * members start at 60.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PanelLoadingType
    {
        PTL_NULL_PANEL = 0,
        PTL_TC = 10,
        PTL_TC_EXT_OUT = 11,
        PTL_TC_EXT_INS = 12,
        PTL_TC_CEIL = 13,
        PTL_END_VERT = 14,
        PTL_TC_PORCH_WALL = 15,
        PTL_TC_PORCH_COL = 16,
        PTL_TC_WALL = 17,
        PTL_TC_REMOV = 18,
        PTL_TC_PARAPET = 19,
        PTL_BC = 20,
        PTL_BC_EXT_OUT = 21,
        PTL_BC_EXT_INS = 22,
        PTL_BC_FLOOR = 23,
        PTL_BC_ROOF = 24,
        PTL_BC_WALL = 25,
        PTL_BC_PORCH_OUT = 26,
        PTL_BC_CANTL = 27,
        PTL_BC_PORCH = 28,
        PTL_BC_REMOV = 29,
        PTL_WEB = 30,
        PTL_WEB_WALL = 31,
        PTL_IC_LOAD = 40,
        PTL_IC_NOLOAD = 41,
        PTL_IC_WALL = 42,
        PTL_IC_COLLAR = 43,
        PTL_IC_LINTEL = 44,
        PTL_IC_CRITST = 45,
        PTL_IC_UNDRST = 46,
        PTC_IC_FLOOR = 47,
        /// <summary>
        /// Value 49 follows 47, so no member uses 48.
        /// </summary>
        PTL_WALP = 49,
        PTL_OTHER = 50,
        PTL_FICTIVE = 51,
        PTL_STUD_INPLANE = 60,
        PTL_STUD_OUTOFPLANE = 61,
        PTL_LINTEL_INPLANE = 62,
        PTL_LINTEL_OUTOFPLANE = 63,
        PTL_SILL_INPLANE = 64,
        PTL_SILL_OUTOFPLANE = 65,
        PTL_WALLPLATE_INPLANE = 66,
        PTL_WALLPLATE_OUTOFPLANE = 67,
        /// <summary>
        /// Values 68 to 70 are in-plane only, unlike the paired values 60 to 67.
        /// </summary>
        PTL_PROPSTUD_INPLANE = 68,
        PTL_WALLPLATE_UNDERLYING_INPLANE = 69,
        PTL_SILL_UNDERLYING_INPLANE = 70,
        /// <summary>
        /// One more than 70, the highest panel value.
        /// </summary>
        PTL_MAX = 71,

    }
}
