// A flat face of a 3D primitive, as the 3D view's snapping and debug display read it: its corners,
// its normal and its centre (written from part 020's projection view; no part declares it).
namespace Daldaren.Shared.DrawingPrimitives
{
    public interface IPolygonalFace
    {
        /// <summary>
        /// False for a face with too few corners to have a plane.
        /// </summary>
        bool IsFaceValid { get; }

        /// <summary>
        /// The number of corners.
        /// </summary>
        int FaceIndexCount { get; }

        /// <summary>
        /// The corner at the index (0 to FaceIndexCount - 1), in world coordinates.
        /// </summary>
        Vector3DStruct GetFaceVertex(int index);

        Vector3DStruct FaceNormal { get; }

        Vector3DStruct CalculateCentroid();
    }
}
