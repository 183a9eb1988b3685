/*
 * Snap directions for a bearing: unknown, four signed axis directions, two axis searches,
 * perpendicular, and none.
 */
namespace LormeNix.Serialization.Truss
{
    public enum BearingSnapDir
    {
        BRG_SNAP_UNKNOWN,
        BRG_SNAP_X_POS,
        BRG_SNAP_Y_POS,
        BRG_SNAP_X_NEG,
        BRG_SNAP_Y_NEG,
        BRG_SNAP_X_SEARCH,
        BRG_SNAP_Y_SEARCH,
        BRG_SNAP_PERP,
        BRG_SNAP_NONE,
    }
}
