/*
 * Bit flags with one bit per side; All combines the four bits into 15.
 */
namespace LormeNix.Production.Output.WUP.Enums
{
    public enum WUPCutSides
    {
        None = 0,
        Bottom = 1 << 0,
        Right = 1 << 1,
        Top = 1 << 2,
        Left = 1 << 3,
        All = Top | Bottom | Left | Right
    }
}
