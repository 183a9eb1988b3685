using System;
using System.Runtime.Serialization;

namespace Daldaren.Geometry
{
    /// <summary>
    /// The infinite 3D line Point0 + t * (A, B, C). A line built from two points starts at the first
    /// and reaches the second at t = 1 (unless normalised). A negative tolerance in IsPointOnLine
    /// stands for the line's own Tolerance.
    /// </summary>
    [Serializable]
    public partial class LineEq3D : Line3D
    {
        public LineEq3D(Point3D point1, Point3D point2) : base(point1, point2)
        {
        }

        public LineEq3D(Point3D point1, Point3D point2, bool normalize, float tolerance) : base(point1, point2, normalize, tolerance)
        {
        }

        public LineEq3D(Vector3D direction, Point3D point) : base(direction, point)
        {
        }

        public LineEq3D(LineSeg3D lineSeg) : base(lineSeg[0], lineSeg[1], false, lineSeg.Tolerance)
        {
        }

        protected LineEq3D(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override bool IsPointOnLine(Point3D pntTest, float fTolerance)
        {
            if (fTolerance < 0)
                fTolerance = Tolerance;
            return SqDistance(pntTest) <= fTolerance * fTolerance;
        }

        public override float Distance(Point3D pntTest)
        {
            return (float)Math.Sqrt(SqDistance(pntTest));
        }

        /// <summary>
        /// The squared distance from the line; from Point0 when the direction is zero.
        /// </summary>
        public override float SqDistance(Point3D pntTest)
        {
            Vector3D toPoint = new Vector3D(Point0(), pntTest);
            float lengthSq = DotProduct(this);
            if (lengthSq == 0)
                return toPoint.DotProduct(toPoint);
            Vector3D cross = CrossProduct(toPoint);
            return cross.DotProduct(cross) / lengthSq;
        }

        /// <summary>
        /// The plane through the point at right angles to the line.
        /// </summary>
        public Plane3D PerpPlane(Point3D point)
        {
            return new Plane3D(point, this, true, Tolerance);
        }

        /// <summary>
        /// 1 when the second point lies further along the line's direction than the first, -1 when
        /// it lies before it, 0 when the two are within Tolerance of each other along the line.
        /// </summary>
        public int RelativeTVal(Point3D point1, Point3D point2)
        {
            float along = new Vector3D(point1, point2).Projection(this);
            if (along > Tolerance)
                return 1;
            if (along < -Tolerance)
                return -1;
            return 0;
        }
    }
}
