/*
 * The two negative values mark cases other than a chord, so BottomChord lands on 0 and TopChord on
 * 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum StrongBackLocation
    {
        NoRoomBetweenChords = -2,
        OverlapWeb = -1,
        BottomChord,
        TopChord
    }
}
