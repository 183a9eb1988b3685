using System;

namespace Daldaren.Geometry
{
    /// <summary>
    /// The line's orientation and its point above or below a given x (part 107's calls).
    /// </summary>
    public partial class LineEq
    {
        /// <summary>
        /// Whether the line runs along x (its normal has no x part).
        /// </summary>
        public bool IsHorizontal()
        {
            return Math.Abs(a) <= Tolerances.Tol3D * (float)Math.Sqrt(NormSq);
        }

        /// <summary>
        /// Whether the line runs along y (its normal has no y part).
        /// </summary>
        public bool IsVertical()
        {
            return Math.Abs(b) <= Tolerances.Tol3D * (float)Math.Sqrt(NormSq);
        }

        /// <summary>
        /// The point of the line at x: the point straight above or below (x, anything). A
        /// vertical line has none; its point nearest the x axis at its own x is given.
        /// </summary>
        public FPoint VerticallyProject(float x)
        {
            if (IsVertical())
            {
                return new FPoint(-c / a, 0);
            }

            return new FPoint(x, -(a * x + c) / b);
        }

        /// <summary>The point of the line straight above or below the point (at its x).</summary>
        public FPoint VerticallyProject(FPoint point)
        {
            return VerticallyProject(point.X);
        }
    }
}
