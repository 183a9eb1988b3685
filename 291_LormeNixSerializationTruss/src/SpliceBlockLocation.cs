/*
 * Flags with one bit per side, where Both equals Left | Right, which is 3.
 */
namespace LormeNix.Serialization.Truss
{
    [System.Flags]
    public enum SpliceBlockLocation
    {
        None = 0x00,
        Left = 0x01,
        Right = 0x02,
        Both = Left | Right
    }
}
