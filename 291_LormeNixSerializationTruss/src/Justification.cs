/*
 * Justification values: Left is 0, Right 1, and Center comes last at 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum Justification
    {
        Left = 0, Right = 1, Center = 2
    }
}
