/*
 * A byte-backed choice where TopChord is 0 and BottomChord is 1, so each value fits one byte.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TopKeyBearing : byte
    {
        TopChord = 0,
        BottomChord
    }
}
