/*
 * Turns a polygon into a closed outline at one Z height: one start entry, one segment entry per
 * remaining point, then a segment back to the first point. Every entry built here gets side 2, and
 * only the start entry carries the caller's process flag.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.BTL
{
    public class BTLOutline
    {
        public const int OUTLINE_START = 0;
        public const int OUTLINE_SEG = 1;

        public BTLOutline()
        {
        }

        /// <summary>
        /// Unlike the point-based constructor, this one always sets Process to true.
        /// </summary>
        public BTLOutline(double xValue, double yValue, double zValue, int typeOfLine)
        {
            XValue = xValue;
            YValue = yValue;
            ZValue = zValue;
            Side = 2;
            Process = true;
            TypeOfLine = typeOfLine;
        }

        public BTLOutline(FPoint point, double zValue, int typeOfLine, bool process)
        {
            XValue = point.X;
            YValue = point.Y;
            ZValue = zValue;
            Side = 2;
            Process = process;
            TypeOfLine = typeOfLine;
        }

        /// <summary>
        /// The parameterless constructor leaves TypeOfLine at 0, so such an instance also counts as
        /// a start entry.
        /// </summary>
        public bool IsStartOutline { get { return TypeOfLine == OUTLINE_START; } }
        public int Side { get; set; }
        public bool Process { get; set; }
        public double XValue { get; set; }
        public double YValue { get; set; }
        public double ZValue { get; set; }
        public int TypeOfLine { get; set; }

        public static List<BTLOutline> CreatePolygonOutline(PolygonN polygon, double zValue, bool process)
        {
            var outline = new List<BTLOutline>();
            // First() throws on an empty polygon; n points yield n+1 entries, e.g. a 4-point
            // rectangle gives 5.
            var start = polygon.Points.First();

            // Start point
            outline.Add(new BTLOutline(start, zValue, OUTLINE_START, process));

            // Segments
            foreach (var point in polygon.Points.Skip(1))
            {
                outline.Add(new BTLOutline(point, zValue, OUTLINE_SEG, false));
            }

            // Close outline
            outline.Add(new BTLOutline(start, zValue, OUTLINE_SEG, false));

            return outline;
        }
    }
}
