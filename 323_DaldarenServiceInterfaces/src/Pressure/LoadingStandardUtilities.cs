using System;
using Daldaren.Geometry;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a surface stands to the wind.
    /// </summary>
    public enum DirectionalSurfaceType
    {
        Windward,
        Leeward,
        Parallel
    }

    /// <summary>
    /// Wind helpers of the loading standards.
    /// </summary>
    public static class LoadingStandardUtilities
    {
        /// <summary>
        /// The plan vector along which a wind from the given direction blows (a west wind blows
        /// towards +X, plan north being +Y), turned by the plan north angle in radians.
        /// </summary>
        public static Vector3D GetWindDirectionVector(Direction windDirection, float planNorthAngle)
        {
            double x, y;
            switch (windDirection)
            {
                case Direction.North: x = 0; y = -1; break;
                case Direction.South: x = 0; y = 1; break;
                case Direction.East: x = -1; y = 0; break;
                case Direction.West: x = 1; y = 0; break;
                case Direction.NorthEast: x = -Math.Sqrt(0.5); y = -Math.Sqrt(0.5); break;
                case Direction.NorthWest: x = Math.Sqrt(0.5); y = -Math.Sqrt(0.5); break;
                case Direction.SouthEast: x = -Math.Sqrt(0.5); y = Math.Sqrt(0.5); break;
                case Direction.SouthWest: x = Math.Sqrt(0.5); y = Math.Sqrt(0.5); break;
                default: throw new ArgumentException("Unhandled wind direction: " + windDirection);
            }
            double cos = Math.Cos(planNorthAngle), sin = Math.Sin(planNorthAngle);
            return new Vector3D((float)(x * cos - y * sin), (float)(x * sin + y * cos), 0f);
        }

        /// <summary>
        /// Compares the wind with the plan direction the surface faces: a surface facing away from
        /// the wind (angle below the lower limit) is leeward, one facing into it (above the upper
        /// limit) windward, and one between, or a flat one, parallel. Angles in radians.
        /// </summary>
        public static DirectionalSurfaceType GetDirectionalSurfaceType(Vector3D windVector, Vector3D surfaceNormal, float lowerAngle, float upperAngle)
        {
            double nx = surfaceNormal.A, ny = surfaceNormal.B;
            double nLength = Math.Sqrt(nx * nx + ny * ny);
            double wLength = Math.Sqrt(windVector.A * windVector.A + windVector.B * windVector.B);
            if (nLength < 1e-6 || wLength < 1e-6)
                return DirectionalSurfaceType.Parallel;
            double cos = (nx * windVector.A + ny * windVector.B) / (nLength * wLength);
            double angle = Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
            if (angle < lowerAngle)
                return DirectionalSurfaceType.Leeward;
            if (angle > upperAngle)
                return DirectionalSurfaceType.Windward;
            return DirectionalSurfaceType.Parallel;
        }
    }
}
