/*
 * Gusset sides as bit values: Front is 1, Back is 2, and Both is their union, 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum GussetPlacementEnum
    {
        Front = 0x1,
        Back = 0x2,
        Both = Front | Back
    }
}
