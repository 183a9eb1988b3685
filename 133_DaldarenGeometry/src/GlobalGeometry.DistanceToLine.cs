using System.Collections.Generic;

// Written from part 006's floor truss, which compares how far a wall's bearing and sill plate
// islands lie from a line across the truss.
namespace Daldaren.Geometry
{
    public static partial class GlobalGeometry
    {
        /// <summary>
        /// The plan distance from the line to the nearest point of the outline; float.MaxValue when
        /// there is no outline or no point.
        /// </summary>
        public static float DistanceToLine(IEnumerable<Point3D> outline, LineEq line)
        {
            float nearest = float.MaxValue;
            if (outline == null || line == null)
                return nearest;
            foreach (Point3D point in outline)
            {
                float distance = line.Distance(new FPoint(point.X, point.Y));
                if (distance < nearest)
                    nearest = distance;
            }
            return nearest;
        }
    }
}
