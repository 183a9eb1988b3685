using System;

namespace LormeNix.Geometry
{
    public sealed partial class Polygon2D
    {
        /// <summary>
        /// The centroid of the area the points enclose (a closing point equal to the first adds
        /// nothing); the average of the points when they enclose no area, the origin when there
        /// are none.
        /// </summary>
        public Point2D CalcCentroid()
        {
            int count = Count;
            if (count == 0)
                return new Point2D(0f, 0f);
            double area = 0, cx = 0, cy = 0, sumX = 0, sumY = 0;
            for (int i = 0; i < count; i++)
            {
                Point2D p = base[i];
                Point2D q = base[(i + 1) % count];
                double cross = (double)p.X * q.Y - (double)q.X * p.Y;
                area += cross;
                cx += (p.X + q.X) * cross;
                cy += (p.Y + q.Y) * cross;
                sumX += p.X;
                sumY += p.Y;
            }
            if (Math.Abs(area) <= 1e-9)
                return new Point2D((float)(sumX / count), (float)(sumY / count));
            area *= 0.5;
            return new Point2D((float)(cx / (6 * area)), (float)(cy / (6 * area)));
        }
    }
}
