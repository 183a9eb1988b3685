/*
 * Mechanical zone sizing basis; RoomWidth is 0 and the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum MechZoneDesignMethod
    {
        RoomWidth,
        WallHeight,
        WallOffset
    }
}
