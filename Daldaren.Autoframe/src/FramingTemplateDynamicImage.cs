using System;
using Daldaren.Entity;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.ObjectJustification;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// Reads the values of a template's expressions as the geometry the auto-frame builds from: a line
    /// value (a roof line, an entity's line, a truss made, a segment) as its segment in plan or in 3D, a
    /// point value as a point, a justification as the side of the reference line, and a run's start and
    /// end lines.
    /// </summary>
    public static class FramingTemplateDynamicImage
    {
        /// <summary>
        /// The value's line in plan; null when the value is no line.
        /// </summary>
        public static LineSeg GetReferenceSegment(object value)
        {
            if (value is LineSeg)
                return new LineSeg((LineSeg)value);
            LineSeg3D segment = GetReferenceSegment3D(value);
            return segment == null ? null : segment.GetProjectedTo2DLnSeg();
        }

        /// <summary>
        /// The value's line in 3D (a plan line at height 0); null when the value is no line.
        /// </summary>
        public static LineSeg3D GetReferenceSegment3D(object value)
        {
            if (value is LineSeg3D)
                return new LineSeg3D((LineSeg3D)value);
            if (value is LineSeg)
            {
                LineSeg seg = (LineSeg)value;
                return new LineSeg3D(new Point3D(seg[0], 0f), new Point3D(seg[1], 0f));
            }
            if (value is RoofLine)
                return ((RoofLine)value).ToLineSeg3D;
            if (value is CommonLine)
                return ((CommonLine)value).Line == null ? null : ((CommonLine)value).Line.ToLineSeg3D;
            if (value is TrussSetGeometricLine)
                return ((TrussSetGeometricLine)value).Segment == null ? null : new LineSeg3D(((TrussSetGeometricLine)value).Segment);
            if (value is EntitySegment)
                return ((EntitySegment)value).Seg3D;
            if (value is FramingTemplateTruss)
                value = ((FramingTemplateTruss)value).Truss;
            if (value is ITruss)
                return ((ITruss)value).ReferenceEdge == null ? null : new LineSeg3D(((ITruss)value).ReferenceEdge);
            if (value is CommonBaseEntity)
                return GetReferenceSegment3D(((CommonBaseEntity)value).Value);
            if (value is SimpleExpression)
                return GetReferenceSegment3D(((SimpleExpression)value).Value);
            return null;
        }

        /// <summary>
        /// The value as a point (a plan point at height 0); null when it is no point.
        /// </summary>
        public static LineEndPoint GetJustificationPoint(object value)
        {
            if (value is LineEndPoint)
                return (LineEndPoint)value;
            if (value is Point3D)
            {
                Point3D point = (Point3D)value;
                return new LineEndPoint { X = point.X, Y = point.Y, Z = point.Z };
            }
            if (value is FPoint)
            {
                FPoint point = (FPoint)value;
                return new LineEndPoint { X = point.X, Y = point.Y, Z = 0f };
            }
            if (value is CommonBaseEntity)
                return GetJustificationPoint(((CommonBaseEntity)value).Value);
            if (value is SimpleExpression)
                return GetJustificationPoint(((SimpleExpression)value).Value);
            return null;
        }

        /// <summary>
        /// Where a spliced rafter is spliced: the value's line, or at a point value (a segment of no
        /// length there); null when the value is neither.
        /// </summary>
        public static LineSeg GetSpliceLocationSegment(object value)
        {
            LineSeg segment = GetReferenceSegment(value);
            if (segment != null)
                return segment;
            LineEndPoint point = GetJustificationPoint(value);
            if (point == null)
                return null;
            return new LineSeg(new FPoint(point.X, point.Y), new FPoint(point.X, point.Y));
        }

        /// <summary>
        /// The side of the reference line (from its start to its end) a truss is justified to: the
        /// line's middle when centred, else the side UpLeft or DownRight names (see <see cref="IsLeftSide"/>).
        /// </summary>
        public static TrussEdge GetTrussEdgeJustification(JustificationType type, SimpleExpression referencePoint, LineSeg referenceSegment)
        {
            if (type == JustificationType.Center || referenceSegment == null)
                return TrussEdge.MiddleOfLine;
            return IsLeftSide(type, referencePoint, referenceSegment) ? TrussEdge.Left : TrussEdge.Right;
        }

        /// <summary>
        /// The same for a beam or ledger: centred, or its left or right side.
        /// </summary>
        public static LateralPosition GetEdgeJustification(JustificationType type, SimpleExpression referencePoint, LineSeg referenceSegment)
        {
            if (type == JustificationType.Center || referenceSegment == null)
                return LateralPosition.Center;
            return IsLeftSide(type, referencePoint, referenceSegment) ? LateralPosition.Left : LateralPosition.Right;
        }

        /// <summary>
        /// Whether the side named is left of the line from its start to its end. Seen from a reference
        /// point, UpLeft is the side toward the point and DownRight the side away from it; with no
        /// point, UpLeft is above the line in plan (left of an upright line) and DownRight below it.
        /// </summary>
        private static bool IsLeftSide(JustificationType type, SimpleExpression referencePoint, LineSeg segment)
        {
            FPoint start = segment[0];
            FPoint end = segment[1];
            LineEndPoint point = referencePoint == null ? null : GetJustificationPoint(referencePoint.Value);
            FPoint towards;
            if (point != null)
            {
                towards = new FPoint(point.X, point.Y);
            }
            else
            {
                // A point above the line's middle (or left of it when the line is nearer upright).
                FPoint middle = new FPoint((start.X + end.X) / 2f, (start.Y + end.Y) / 2f);
                bool upright = Math.Abs(end.Y - start.Y) > Math.Abs(end.X - start.X);
                towards = upright ? new FPoint(middle.X - 1f, middle.Y) : new FPoint(middle.X, middle.Y + 1f);
            }
            bool towardsIsLeft = segment.IsLeft(towards);
            return type == JustificationType.UpLeft ? towardsIsLeft : !towardsIsLeft;
        }

        /// <summary>
        /// A repeated run's start line (its reference line, or a beam's) and end line: the end location
        /// as a line, as the start line moved through a point, or as the start line moved the offset
        /// given (toward the justification's reference point where there is one, else to its left).
        /// False when either line cannot be read.
        /// </summary>
        public static bool GetStartEndLines(ref LineEq3D startLine, ref LineEq3D endLine, ref LineSeg3D startSegment, ref LineSeg3D endSegment, FramingTemplateEntityProperties properties)
        {
            LineSeg3D start = properties.ReferenceLine == null ? null : GetReferenceSegment3D(properties.ReferenceLine.Value);
            if (start == null && properties.BeamReferenceLine != null)
                start = GetReferenceSegment3D(properties.BeamReferenceLine.Value);
            if (start == null || properties.EndLocation == null)
                return false;

            LineSeg3D end = null;
            object endValue = properties.EndLocation.Value;
            switch (properties.EndLocationType)
            {
                case RepeaterEndingType.Line:
                    end = GetReferenceSegment3D(endValue);
                    break;
                case RepeaterEndingType.point:
                {
                    LineEndPoint point = GetJustificationPoint(endValue);
                    if (point != null)
                    {
                        // The start line moved in plan so that it passes through the point.
                        LineEq startEq = new LineEq(start[0].Point2D(), start[1].Point2D());
                        FPoint foot = startEq.Project(new FPoint(point.X, point.Y));
                        end = new LineSeg3D(start, point.X - foot.X, point.Y - foot.Y, 0f);
                    }
                    break;
                }
                case RepeaterEndingType.lineOffset:
                {
                    float offset;
                    if (SimpleExpression.IsFloatValue(properties.EndLocation, out offset))
                    {
                        float dx = start[1].X - start[0].X;
                        float dy = start[1].Y - start[0].Y;
                        float length = (float)Math.Sqrt(dx * dx + dy * dy);
                        if (length > 0f)
                        {
                            // The unit normal to the left of the start line, turned toward the
                            // reference point when it lies on the right.
                            float nx = -dy / length;
                            float ny = dx / length;
                            LineEndPoint refPoint = properties.JustificationReferencePoint == null ? null : GetJustificationPoint(properties.JustificationReferencePoint.Value);
                            if (refPoint != null && !start.GetProjectedTo2DLnSeg().IsLeft(new FPoint(refPoint.X, refPoint.Y)))
                            {
                                nx = -nx;
                                ny = -ny;
                            }
                            end = new LineSeg3D(start, nx * offset, ny * offset, 0f);
                        }
                    }
                    break;
                }
            }
            if (end == null)
                return false;

            startSegment = start;
            endSegment = end;
            startLine = new LineEq3D(start);
            endLine = new LineEq3D(end);
            return true;
        }
    }
}
