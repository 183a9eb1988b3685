// Geometry part 088's gable end bracing reads: where two 3D lines cross.
namespace Daldaren.Geometry
{
    public partial class LineEq3D
    {
        /// <summary>
        /// Where the two lines cross: false (and the point left as it was) when they are parallel or
        /// skew (Line3D.Intersect3D's tests).
        /// </summary>
        public bool Intersect(LineEq3D other, ref Point3D point)
        {
            Point3D p1 = Point0();
            Point3D p2 = other.Point0();
            Point3D crossing;
            if (!Intersect3D(p1.X, p1.Y, p1.Z, A, B, C, p2.X, p2.Y, p2.Z, other.A, other.B, other.C, out crossing))
                return false;
            point = crossing;
            return true;
        }
    }
}
