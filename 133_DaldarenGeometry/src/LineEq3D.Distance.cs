// Written from part 202's roof truss, which measures a rafter's set-down between its top and bottom
// chord planes.
namespace Daldaren.Geometry
{
    public partial class LineEq3D
    {
        /// <summary>
        /// The shortest distance between the two lines: along their common perpendicular, or, for
        /// parallel lines (ok false), between them square to their direction.
        /// </summary>
        public float ShortestDistanceBetween(LineEq3D other, out bool ok)
        {
            Point3D p = Point0();
            Point3D q = other.Point0();
            Vector3D between = new Vector3D(q.X - p.X, q.Y - p.Y, q.Z - p.Z);
            Vector3D normal = CrossProduct(other);
            float normalLength = normal.Length();
            if (normalLength < Tolerances.Tol3D)
            {
                ok = false;
                float length = Length();
                return length < Tolerances.Tol3D ? between.Length() : between.CrossProduct(this).Length() / length;
            }
            ok = true;
            return System.Math.Abs(between.DotProduct(normal)) / normalLength;
        }
    }
}
