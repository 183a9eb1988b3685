using System;

namespace Daldaren.Shared.Graphics3D
{
    /// <summary>
    /// A ray in model space (the 3D view casts one through the pixel under the cursor): where it
    /// starts and the way it goes (not necessarily of unit length).
    /// </summary>
    [Serializable]
    public struct Ray3DStruct
    {
        public Vector3DStruct Position;
        public Vector3DStruct Direction;

        public Ray3DStruct(Vector3DStruct position, Vector3DStruct direction)
        {
            Position = position;
            Direction = direction;
        }

        /// <summary>
        /// Where the ray (or the line it lies on) meets the plane; false, with the start point, when
        /// it runs parallel to the plane or the plane is not defined.
        /// </summary>
        public bool IntersectPlane(Plane3DStruct plane, out Vector3DStruct intersection)
        {
            intersection = Position;
            float denominator = plane.A * Direction.X + plane.B * Direction.Y + plane.C * Direction.Z;
            if (float.IsNaN(denominator) || Math.Abs(denominator) < 1e-12f)
                return false;
            float t = -(plane.A * Position.X + plane.B * Position.Y + plane.C * Position.Z + plane.D) / denominator;
            intersection = new Vector3DStruct(Position.X + Direction.X * t, Position.Y + Direction.Y * t, Position.Z + Direction.Z * t);
            return true;
        }
    }
}
