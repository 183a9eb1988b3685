// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public enum PieceFace
    {
        None,
        // The BTL writer (part 174) reads these.
        Side1,
        Side2,
        End1,
        End2,
        Front,
        Back,
        Left,
        Right,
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
    }
}
