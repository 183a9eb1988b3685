namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// A plane through a point with a normal; the side the normal points to is the front.
    /// </summary>
    public struct Plane
    {
        private Vector3 point;
        private Vector3 normal;

        public Plane(Vector3 pointOnPlane, Vector3 planeNormal)
        {
            point = pointOnPlane;
            normal = Vector3.Normalize(planeNormal);
        }

        /// <summary>
        /// Signed distance of a point from the plane, positive in front.
        /// </summary>
        private float Distance(Vector3 p)
        {
            return normal.Dot(p - point);
        }

        /// <summary>
        /// A point on the plane is not in front.
        /// </summary>
        public bool IsPointInFront(Vector3 p)
        {
            return Distance(p) > 0;
        }

        public bool IsPointInFront(Vector3 p, float tolerance)
        {
            return Distance(p) > tolerance;
        }

        public bool IsPointInBack(Vector3 p, float tolerance)
        {
            return Distance(p) < -tolerance;
        }

        /// <summary>
        /// Finds where the segment from start to end crosses the plane; false when it lies
        /// parallel to the plane or does not reach it.
        /// </summary>
        public bool IntersectLine(Vector3 start, Vector3 end, out Vector3 intersectPoint)
        {
            intersectPoint = Vector3.Empty;
            float d0 = Distance(start);
            float d1 = Distance(end);
            if (d0 == d1)
            {
                return false;
            }

            float t = d0 / (d0 - d1);
            if (t < 0 || t > 1)
            {
                return false;
            }

            intersectPoint = start + (end - start) * t;
            return true;
        }
    }
}
