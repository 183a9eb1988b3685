// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public enum PieceFace
    {
        None,
        Bottom,
        Face1,
        Face2,
        Face3,
        Face4,
        Face5,
        Face6,
        Top,
        END,
        EdgeA,
        EdgeB,
        End,
        EndFace,
        FaceA,
        FaceB,
        START,
        Start,
        StartFace,
        Unknown,

        // Named by the CDT writer (part 176).
        Front,
        Left,
        Right,
    }
}
