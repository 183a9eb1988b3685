using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>Angle helpers shared by the geometry classes.</summary>
    public static class GlobalGeometry
    {
        /// <summary>The same angle brought into [0, 2 pi).</summary>
        public static float NormalizeAngle(float angle)
        {
            const double fullTurn = 2.0 * Math.PI;
            double result = angle % fullTurn;
            if (result < 0.0)
            {
                result += fullTurn;
            }

            return (float)result;
        }
    }
}
