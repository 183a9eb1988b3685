/*
 * Attic profile segment kinds: None is 0, then collar tie, walls and floor-truss chords.
 */
namespace LormeNix.Serialization.Truss
{
    public enum AtticProfSegmentTypeEnum
    {
        None,
        CollarTie,
        LeftWall,
        RightWall,
        FloorTrussTopBottom,
    }
}
