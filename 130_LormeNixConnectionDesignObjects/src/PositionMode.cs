/*
 * Positioning modes, numbered explicitly from Centre at 0 to CheckRange at 5.
 */
namespace LormeNix.ConnectionDesign.Objects
{
    public enum PositionMode
    {
        Centre = 0,
        Left = 1,
        Right = 2,
        Number = 3,
        BeamTopAligned = 4,
        CheckRange = 5
    }
}
