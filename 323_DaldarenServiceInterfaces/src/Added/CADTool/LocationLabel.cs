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

        /// <summary>A level label at the point, justified by default (part 196).</summary>
        public LocationLabel(FPoint location)
            : this(location, 0f, default(LabelProperties.HJustification), default(LabelProperties.VJustification))
        {
        }

        public FPoint Location { get; }

        public float Angle { get; }

        public LabelProperties.HJustification HorizontalJustification { get; }

        public LabelProperties.VJustification VerticalJustification { get; }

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
    }
}
