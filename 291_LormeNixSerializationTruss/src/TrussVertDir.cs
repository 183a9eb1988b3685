/*
 * None is -1, so Up is the zero default and Down is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TrussVertDir
    {
        None = -1,
        Up = 0,
        Down
    }
}
