/*
 * Member role categories: Undefined at 0, then chords, web and attic parts, up to EndVertical at
 * 8.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ChordTypes
    {
        Undefined,
        TopChord,
        BottomChord,
        WailingPlate,
        Web,
        AtticWall,
        AtticCeiling,
        InteriorChord,
        EndVertical,
    }
}
