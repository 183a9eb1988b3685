/*
 * Stacked bottom chord kind stored in a byte, with explicit values 0 to 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum MechZoneStackedBCType : byte
    {
        No_StackedBC = 0,
        Fully_StackedBC = 1,
        Structural_StackedBC = 2,
        NonStructural_StackedBC = 3
    }
}
