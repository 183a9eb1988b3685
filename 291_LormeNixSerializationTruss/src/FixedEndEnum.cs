/*
 * Which end is fixed, Left at 10 or Right at 20; the default value 0 matches neither.
 */
namespace LormeNix.Serialization.Truss
{
    public enum FixedEndEnum
    {
        Left = 10,
        Right = 20,
    }
}
