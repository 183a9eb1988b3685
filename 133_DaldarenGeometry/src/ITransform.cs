namespace Daldaren.Geometry
{
    /// <summary>
    /// A 2D transformation that entities are moved by (Transform implements it).
    /// </summary>
    public interface ITransform
    {
        FPoint TransformPoint(FPoint pt);

        Point3D TransformPoint(Point3D pt);

        PolygonN TransformPolygon(PolygonN polygon);

        /// <summary>The turn the transformation gives the x axis (radians).</summary>
        float Angle();

        float TransformAngle(float angle);

        /// <summary>Whether the transformation turns shapes over (its determinant is negative).</summary>
        bool IsInherentlyMirrored();

        /// <summary>Whether the transformation was made as a mirror (part 204's components flip their
        /// members by it).</summary>
        bool IsMirrored();
    }

    /// <summary>
    /// A transformation held as a matrix (Transform implements it).
    /// </summary>
    public interface IMatrix
    {
        /// <summary>
        /// Whether the transformation turns shapes over (its determinant is negative).
        /// </summary>
        bool IsMirrored();
    }
}
