/*
 * Extent of the raking top chord, from None at 0 to EntireChord at 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RakingTopChordTypes
    {
        None,

        OverhangOnly,

        PartialChord,

        EntireChord
    }
}
