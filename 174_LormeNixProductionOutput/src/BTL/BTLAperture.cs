/*
 * Represents one vertex of a closed aperture outline for BTL output. CreatePolygonAperture turns a
 * polygon's points into an ordered list. Every entry takes X and Y from its point and shares one Z
 * value. The first entry is marked as the outline start, and the first point is repeated at the
 * end to close the loop.
 */
using LormeNix.ProductionShared.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.BTL
{
    public class BTLAperture
    {
        /// <summary>
        /// TypeOfLine value for the first vertex of an outline. IsStartOutline treats any other
        /// value as a segment.
        /// </summary>
        public const int OUTLINE_START = 0;
        public const int OUTLINE_SEG = 1;

        public BTLAperture()
        {
        }

        public BTLAperture(FPoint point, double zValue, int typeOfLine, bool process)
        {
            XValue = point.X;
            YValue = point.Y;
            ZValue = zValue;
            // Every aperture built from a point gets Side 2.
            Side = 2;
            Process = process;
            TypeOfLine = typeOfLine;
        }

        public bool IsStartOutline
        {
            get { return TypeOfLine == OUTLINE_START; }
        }

        public int Side { get; set; }

        public bool Process { get; set; }

        public double XValue { get; set; }

        public double YValue { get; set; }

        public double ZValue { get; set; }

        public int TypeOfLine { get; set; }

        /// <summary>
        /// Example: a square with points A, B, C and D gives A (start), B, C, D and A again, five
        /// entries in all. Only the start entry gets the process flag; the others get false.
        /// First() throws on a polygon with no points.
        /// </summary>
        public static List<BTLAperture> CreatePolygonAperture(PolygonN polygon, double zValue, bool process)
        {
            List<BTLAperture> list = new List<BTLAperture>();

            FPoint startPoint = polygon.Points.First();
            list.Add(new BTLAperture(startPoint, zValue, OUTLINE_START, process));

            foreach (var point in polygon.Points.Skip(1))
            {
                list.Add(new BTLAperture(point, zValue, OUTLINE_SEG, false));
            }
            list.Add(new BTLAperture(startPoint, zValue, OUTLINE_SEG, false));

            return list;
        }
    }
}
