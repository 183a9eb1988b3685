/*
 * Where odd spacing goes: Start 0, Center 1, End 2, StartAndEnd 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum OddSpacingEnum
    {
        Start,
        Center,
        End,
        StartAndEnd
    }
}
