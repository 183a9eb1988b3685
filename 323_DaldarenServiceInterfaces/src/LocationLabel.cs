using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

// Where an entity puts its label by default (written from part 193's callers; no part declares it).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A label's default place: its point, angle (radians) and justifications.
    /// </summary>
    public class LocationLabel
    {
        public LocationLabel(FPoint location, float angle, LabelProperties.HJustification horizontalJustification, LabelProperties.VJustification verticalJustification)
        {
            Location = location;
            Angle = angle;
            HorizontalJustification = horizontalJustification;
            VerticalJustification = verticalJustification;
        }

        /// <summary>A level label at the origin, justified by default: the place of an entity
        /// that gives its labels no place of its own (parts 197 and 204).</summary>
        public LocationLabel()
            : this(new FPoint())
        {
        }

        /// <summary>A level label at the point, justified by default (part 196).</summary>
        public LocationLabel(FPoint location)
            : this(location, 0f, default(LabelProperties.HJustification), default(LabelProperties.VJustification))
        {
        }

        public FPoint Location { get; set; }

        public float Angle { get; }

        public LabelProperties.HJustification HorizontalJustification { get; private set; }

        public LabelProperties.VJustification VerticalJustification { get; private set; }

        /// <summary>The horizontal and vertical justification under the names part 204's labels set them by.</summary>
        public LabelProperties.HJustification HJust
        {
            get { return HorizontalJustification; }
            set { HorizontalJustification = value; }
        }

        public LabelProperties.VJustification VJust
        {
            get { return VerticalJustification; }
            set { VerticalJustification = value; }
        }

        /// <summary>
        /// The lower right corner of the points' bounds (largest X, smallest Y), level (part 195).
        /// </summary>
        public static LocationLabel LowerRight(FPoint[] points)
        {
            float x = float.MinValue;
            float y = float.MaxValue;
            foreach (FPoint point in points)
            {
                x = System.Math.Max(x, point.X);
                y = System.Math.Min(y, point.Y);
            }
            return new LocationLabel(new FPoint(x, y), 0f, LabelProperties.HJustification.Right, LabelProperties.VJustification.Center);
        }

        /// <summary>
        /// A label along a member as below, its text centred on its place (part 197's holdowns).
        /// </summary>
        public static LocationLabel ComputeLocationAndAngle(LineEq refLine, LineEq side1, LineEq side2, LineEq startLine, LineEq endLine, float fraction)
        {
            return ComputeLocationAndAngle(refLine, side1, side2, startLine, endLine, fraction, LabelProperties.HJustification.Center);
        }

        /// <summary>
        /// A label along a member (part 004's fascia): at the given fraction of the way along the
        /// reference line from the start line to the end line, midway between the member's two side
        /// lines, turned along the reference line and kept readable (never upside down).
        /// </summary>
        public static LocationLabel ComputeLocationAndAngle(LineEq refLine, LineEq side1, LineEq side2, LineEq startLine, LineEq endLine,
            float fraction, LabelProperties.HJustification horizontalJustification)
        {
            FPoint start = refLine.Intersect(startLine);
            FPoint end = refLine.Intersect(endLine);
            FPoint along = new FPoint(start.X + fraction * (end.X - start.X), start.Y + fraction * (end.Y - start.Y));
            FPoint onSide1 = side1.Intersect(refLine.Perpendicular(along));
            FPoint onSide2 = side2.Intersect(refLine.Perpendicular(along));
            FPoint location = onSide1 != null && onSide2 != null
                ? new FPoint(0.5f * (onSide1.X + onSide2.X), 0.5f * (onSide1.Y + onSide2.Y))
                : along;
            float angle = (float)System.Math.Atan2(end.Y - start.Y, end.X - start.X);
            if (angle > System.Math.PI / 2 + 1e-4)
                angle -= (float)System.Math.PI;
            else if (angle <= -System.Math.PI / 2 + 1e-4)
                angle += (float)System.Math.PI;
            return new LocationLabel(location, angle, horizontalJustification, LabelProperties.VJustification.Center);
        }

        /// <summary>
        /// Moves the label square off the line by the distance (to the line's left for a positive one,
        /// its normal (A, B)).
        /// </summary>
        public void MoveLabel(LineEq line, float distance)
        {
            double length = System.Math.Sqrt(line.A * line.A + line.B * line.B);
            if (length == 0)
                return;
            Location = new FPoint(Location.X + (float)(distance * line.A / length), Location.Y + (float)(distance * line.B / length));
        }
    }
}
