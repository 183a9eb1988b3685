using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Geometry;

// A plane's boundary as part 088's outlooker input reads it (each edge of the plane's cut outline
// with the kind of roof line it runs along, so that raked overhangs where the plane joins another
// get no outlookers), which no part declares: written from that caller, with only what it calls.
namespace Daldaren.Entity
{
    /// <summary>
    /// The kinds of line a plane's boundary edge is: an overhang on the roof's outside (level, an
    /// eave; sloped, a rake), an overhang that the plane shares with another plane (connected), a
    /// line where the plane meets another (ridge, hip, valley, or where it is cut), or another line.
    /// </summary>
    public enum DetailedRoofLineType
    {
        Other,
        EaveOverhang,
        RakedOverhang,
        ConnectedEaveOverhang,
        ConnectedRakedOverhang,
        Intersection
    }

    /// <summary>
    /// Tests of the detailed roof line kinds.
    /// </summary>
    public static class DetailedRoofLineTypeUtilities
    {
        /// <summary>
        /// Whether the line is an overhang that the plane shares with another plane.
        /// </summary>
        public static bool IsConnectedOverhangType(DetailedRoofLineType lineType)
        {
            return lineType == DetailedRoofLineType.ConnectedEaveOverhang || lineType == DetailedRoofLineType.ConnectedRakedOverhang;
        }

        /// <summary>
        /// Whether the roof line kind is one of the overhang kinds.
        /// </summary>
        public static bool IsOverhang(RoofLineType lineType)
        {
            switch (lineType)
            {
                case RoofLineType.FrontOverhang:
                case RoofLineType.BackOverhang:
                case RoofLineType.GableRakedOverhang:
                case RoofLineType.JackOverhang:
                case RoofLineType.ChordOverhang:
                case RoofLineType.EaveOverhang:
                case RoofLineType.PlaneOverhang:
                case RoofLineType.Overhang:
                case RoofLineType.OverhangHorizontal:
                case RoofLineType.OverhangRaked:
                case RoofLineType.OverhangVertical:
                case RoofLineType.RakedOverhang:
                case RoofLineType.InclinedOverhangLine:
                case RoofLineType.EveEdge:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// One edge of a plane's boundary: its segment in 3D, the kind of line it is, and the roof line
    /// it runs along (null where none does: the plane was cut there).
    /// </summary>
    public class PlaneBoundaryLineSegment
    {
        public PlaneBoundaryLineSegment(LineSeg3D lineSegment, DetailedRoofLineType lineType, TrussSetGeometricLine roofLine)
        {
            LineSegment = lineSegment;
            LineType = lineType;
            RoofLine = roofLine;
        }

        public LineSeg3D LineSegment { get; }

        public DetailedRoofLineType LineType { get; }

        public TrussSetGeometricLine RoofLine { get; }
    }

    /// <summary>
    /// A plane's boundary edges in the order of its cut outline.
    /// </summary>
    public class PlaneBoundary : List<PlaneBoundaryLineSegment>
    {
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A plane's boundary worked out from its cut outline and its roof lines.
    /// </summary>
    public static class PlaneBoundaryExtensions
    {
        /// <summary>
        /// Each edge of the plane's cut outline with its kind: the kind of the roof line it lies
        /// along (an overhang shared with another plane is connected; a sloped one raked), or an
        /// intersection where no roof line of the plane runs (another plane cut it there). Null for
        /// a plane with no outline.
        /// </summary>
        public static PlaneBoundary CalculateBoundaryDetails(this IComplexPlane plane)
        {
            Point3D[] outline = plane?.CutPlanePoly;
            if (outline == null || outline.Length < 3)
                return null;

            var boundary = new PlaneBoundary();
            for (int i = 0; i < outline.Length; i++)
            {
                Point3D start = outline[i];
                Point3D end = outline[(i + 1) % outline.Length];
                if (start.EqualsWithTolerance(end))
                    continue;
                var edge = new LineSeg3D(start, end);
                TrussSetGeometricLine roofLine = FindRoofLine(plane, start, end);
                boundary.Add(new PlaneBoundaryLineSegment(edge, GetLineType(roofLine, start, end), roofLine));
            }
            return boundary;
        }

        private static TrussSetGeometricLine FindRoofLine(IComplexPlane plane, Point3D start, Point3D end)
        {
            if (plane.GeometricLines == null)
                return null;
            foreach (TrussSetGeometricLine roofLine in plane.GeometricLines)
            {
                if (roofLine?.Segment == null)
                    continue;
                var line = new LineEq3D(roofLine.Segment);
                if (line.IsPointOnLine(start) && line.IsPointOnLine(end))
                    return roofLine;
            }
            return null;
        }

        private static DetailedRoofLineType GetLineType(TrussSetGeometricLine roofLine, Point3D start, Point3D end)
        {
            if (roofLine == null)
                return DetailedRoofLineType.Intersection;
            if (!DetailedRoofLineTypeUtilities.IsOverhang(roofLine.LineType))
                return roofLine.PlaneRef2 != null ? DetailedRoofLineType.Intersection : DetailedRoofLineType.Other;
            bool raked = System.Math.Abs(end.Z - start.Z) > Tolerances.Tol3D;
            if (roofLine.PlaneRef2 != null)
                return raked ? DetailedRoofLineType.ConnectedRakedOverhang : DetailedRoofLineType.ConnectedEaveOverhang;
            return raked ? DetailedRoofLineType.RakedOverhang : DetailedRoofLineType.EaveOverhang;
        }
    }
}
