/*
 * Panel design types whose explicit values are grouped by tens after the name prefix: TC in the
 * 10s, BC in the 20s, WEB in the 30s, IC in the 40s, other kinds in the 50s and plane-specific
 * members in the 60s.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PanelDesignType
    {
        PTD_NULL_PANEL = 0,
        PTD_TC = 10,
        PTD_TC_EXT_OUT = 11,
        PTD_TC_FICT = 12,
        PTD_TC_END_VERT = 13,
        PTD_TC_HEEL = 14,
        PTD_TC_REMOV = 15,
        PTD_TC_TAIL_BRG = 16,
        PTD_TC_CHASE = 17,
        PTD_TC_RIP_BLK = 18,
        PTD_BC = 20,
        PTD_BC_EXT_OUT = 21,
        PTD_BC_FICT = 22,
        PTD_BC_HEEL = 23,
        PTD_BC_REMOV = 24,
        PTD_BC_CHASE = 25,
        PTD_BC_RIP_BLK = 26,
        PTD_WEB = 30,
        PTD_WEB_REMOV = 31,
        PTD_WEB_END_VERT = 32,
        PTD_IC = 40,
        PTD_IC_LINTEL = 41,
        PTD_IC_CRITST = 42,
        PTD_IC_UNDRST = 43,
        PTD_OTHER = 50,
        PTD_FICTIVE = 51,
        PTD_RIP_BLK = 52,
        PTD_RIP_BLK_NAIL = 53,
        PTD_CONNECTOR = 54,
        PTD_STITCH_MEMB = 55,
        PTD_SQUASH_BLOCK = 56,
        /// <summary>
        /// From 60 to 67, each even in-plane value is followed by its odd out-of-plane partner.
        /// </summary>
        PTD_STUD_INPLANE = 60,
        PTD_STUD_OUTOFPLANE = 61,
        PTD_LINTEL_INPLANE = 62,
        PTD_LINTEL_OUTOFPLANE = 63,
        PTD_SILL_INPLANE = 64,
        PTD_SILL_OUTOFPLANE = 65,
        PTD_WALLPLATE_INPLANE = 66,
        PTD_WALLPLATE_OUTOFPLANE = 67,
    }
}
