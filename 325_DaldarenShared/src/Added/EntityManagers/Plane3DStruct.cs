using System;

// A plane through three points, as the cursor's constraint surface holds it (written from part 190's
// callers; no part declares it).
namespace Daldaren.Shared.Graphics3D
{
    /// <summary>
    /// A plane: its unit normal (A, B, C) and D, with A x + B y + C z + D = 0. Empty (all NaN) stands
    /// for no plane.
    /// </summary>
    [Serializable]
    public struct Plane3DStruct
    {
        public float A;
        public float B;
        public float C;
        public float D;

        public static readonly Plane3DStruct Empty = new Plane3DStruct { A = float.NaN, B = float.NaN, C = float.NaN, D = float.NaN };

        /// <summary>
        /// The plane through three points (Empty when they are on one line).
        /// </summary>
        public Plane3DStruct(Vector3DStruct p0, Vector3DStruct p1, Vector3DStruct p2)
        {
            float ux = p1.X - p0.X, uy = p1.Y - p0.Y, uz = p1.Z - p0.Z;
            float vx = p2.X - p0.X, vy = p2.Y - p0.Y, vz = p2.Z - p0.Z;
            float nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
            float length = (float)Math.Sqrt(nx * nx + ny * ny + nz * nz);
            if (length == 0)
            {
                this = Empty;
                return;
            }
            A = nx / length;
            B = ny / length;
            C = nz / length;
            D = -(A * p0.X + B * p0.Y + C * p0.Z);
        }
    }
}
