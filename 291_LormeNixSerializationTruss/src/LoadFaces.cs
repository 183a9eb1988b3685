/*
 * Loaded faces: FrontSide is 0, BackSide 1, BothSides 2 and TopEdge 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LoadFaces
    {
        FrontSide = 0,
        BackSide,
        BothSides,
        TopEdge,
    }
}
