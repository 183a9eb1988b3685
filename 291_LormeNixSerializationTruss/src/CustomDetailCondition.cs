/*
 * Conditions a custom detail can target, from Overhang (0) to ShapeDetail (6).
 */
using LormeNix.Serialization.Truss;

namespace LormeNix.Serialization.Truss
{
    public enum CustomDetailCondition
    {
        Overhang,
        Heel,
        EndVertical,
        BottomChordEnd,
        TopChordEnd,
        VerticalStep,
        ShapeDetail,
    }
}
