namespace Daldaren.Geometry
{
    // Comparisons part 088's auto-frame helper makes: two plane equations as vectors, two outlines, and
    // the point midway between two points.
    public partial class Vector3D
    {
        /// <summary>
        /// Whether the other vector has the same components, each within this vector's tolerance.
        /// </summary>
        public bool Equal(Vector3D vector)
        {
            return vector != null &&
                System.Math.Abs(A - vector.A) <= fTol &&
                System.Math.Abs(B - vector.B) <= fTol &&
                System.Math.Abs(C - vector.C) <= fTol;
        }
    }

    public partial class Point3DArray
    {
        /// <summary>
        /// Whether the other outline has the same points (each within the 3D tolerance), in the same
        /// order from the same start or from another of its points (an outline is the same whichever
        /// corner it is read from).
        /// </summary>
        public bool Equivalent(Point3DArray other)
        {
            if (other == null || other.Count != Count)
                return false;
            if (Count == 0)
                return true;
            for (int offset = 0; offset < Count; offset++)
            {
                bool same = true;
                for (int i = 0; i < Count && same; i++)
                    same = this[i].Equal(other[(i + offset) % Count], Tolerances.Tol3D);
                if (same)
                    return true;
            }
            return false;
        }
    }

    public static partial class GlobalGeometry
    {
        /// <summary>
        /// The point midway between the two.
        /// </summary>
        public static FPoint FindMidPoint(FPoint point1, FPoint point2)
        {
            return new FPoint((point1.X + point2.X) / 2f, (point1.Y + point2.Y) / 2f);
        }
    }
}
