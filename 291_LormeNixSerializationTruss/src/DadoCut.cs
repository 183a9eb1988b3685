/*
 * Describes one dado cut through nullable measurements, integer codes and flags, plus a list of
 * Point2D polygon vertices. It is set either through properties or through a twelve-argument
 * constructor that stores each argument unchanged.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class DadoCut
    {
        public Point2D DadoCutCenter { get; set; }
        public float? DadoCutDepth { get; set; }
        public float? DadoCutLength { get; set; }
        public float? DistanceFromSideToStartOfDadoCut { get; set; }
        public int? EdgeOfChord { get; set; }
        public int? FromLeftOrRight { get; set; }
        public List<Point2D> Polygon { get; set; }
        /// <summary>
        /// Stored separately from Polygon and never derived from it. For example, a three-point
        /// list with this set to 4 is kept exactly as given.
        /// </summary>
        public int? NumOfPtsInPolygon { get; set; }
        public bool? Selected { get; set; }
        public bool? Removed { get; set; }
        public int? DadoCutType { get; set; }
        public int? PointsCombinedMethod { get; set; }

        /// <summary>
        /// Leaves every property null, including Polygon, so readers must handle a missing list.
        /// </summary>
        public DadoCut()
        {
        }

        public DadoCut(Point2D dadoCutCenter, float? dadoCutDepth, float? dadoCutLength,
                        float? distanceFromSideToStartOfDadoCut, int? edgeOfChord, int? fromLeftOrRight,
                        List<Point2D> polygon, int? numOfPtsInPolygon, bool? selected, bool? removed,
                        int? dadoCutType, int? pointsCombinedMethod)
        {
            DadoCutCenter = dadoCutCenter;
            DadoCutDepth = dadoCutDepth;
            DadoCutLength = dadoCutLength;
            DistanceFromSideToStartOfDadoCut = distanceFromSideToStartOfDadoCut;
            EdgeOfChord = edgeOfChord;
            FromLeftOrRight = fromLeftOrRight;
            // Keeps the caller's list instance, so later edits to that list change this cut's
            // polygon.
            Polygon = polygon;
            NumOfPtsInPolygon = numOfPtsInPolygon;
            Selected = selected;
            Removed = removed;
            DadoCutType = dadoCutType;
            PointsCombinedMethod = pointsCombinedMethod;
        }
    }
}
