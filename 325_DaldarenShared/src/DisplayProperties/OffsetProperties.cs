using System;
using LormeNix.DisplayProperties;
using Strings = Daldaren.LocalizedStrings.Strings;

// The offset and distance grids that the assistants' input shows as dialogs (written from part 190's
// callers; no part declares them).
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A number shown as one row of a grid.
    /// </summary>
    [Serializable]
    public class SingleProperty
    {
        public SingleProperty(float value)
        {
            Value = value;
        }

        public float Value { get; set; }
    }

    /// <summary>
    /// A location on a boundary shown as one row of a grid.
    /// </summary>
    [Serializable]
    public class BoundaryLocationProperty
    {
    }

    /// <summary>
    /// An X and Y offset, given as such or as an angle (or slope) and a distance.
    /// </summary>
    [Serializable]
    public class XYOffsetProperties : DisplayPropertiesBase
    {
        /// <summary>
        /// How the offset is given.
        /// </summary>
        public enum OffsetMethods
        {
            DeltaXYDistance,
            AngleDistance,
            SlopeDistance,
            Angle,
            Slope
        }

        /// <summary>
        /// An offset to be given by the user in the given way.
        /// </summary>
        public XYOffsetProperties(OffsetMethods offsetMethod, bool suppressModelessCheckBox)
        {
            OffsetMethod = offsetMethod;
            SuppressModelessCheckBox = suppressModelessCheckBox;
        }

        /// <summary>
        /// The offset of the given length at the given angle (degrees, counterclockwise from X).
        /// </summary>
        public XYOffsetProperties(float angleInDegrees, float distance)
            : this(OffsetMethods.AngleDistance, true)
        {
            double radians = angleInDegrees * Math.PI / 180.0;
            xOffset = (float)(distance * Math.Cos(radians));
            yOffset = (float)(distance * Math.Sin(radians));
        }

        public OffsetMethods OffsetMethod { get; set; }

        /// <summary>
        /// Whether the dialog hides its box that keeps it open.
        /// </summary>
        public bool SuppressModelessCheckBox { get; set; }

        public SingleProperty XOffset { get; } = new SingleProperty(0);

        public SingleProperty YOffset { get; } = new SingleProperty(0);

        public float xOffset
        {
            get { return XOffset.Value; }
            set { XOffset.Value = value; }
        }

        public float yOffset
        {
            get { return YOffset.Value; }
            set { YOffset.Value = value; }
        }

        /// <summary>
        /// The offset's direction in degrees, counterclockwise from X.
        /// </summary>
        public float GetAngleInDegrees()
        {
            return (float)(Math.Atan2(yOffset, xOffset) * 180.0 / Math.PI);
        }

        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.STRING10868); }
        }

        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }
    }

    /// <summary>
    /// A distance in a direction (an angle, or a direction kind).
    /// </summary>
    [Serializable]
    public class DistanceProperties : DisplayPropertiesBase
    {
        /// <summary>
        /// How the direction is given.
        /// </summary>
        public enum DirectionalType
        {
            Angle,
            Angle180Only,
            AngleDistance,
            BackwardIsNegativeProperty,
            LeftNegativeProperty,
            VERT_HORIZONTAL
        }

        public DistanceProperties()
            : this(0)
        {
        }

        public DistanceProperties(float distance)
        {
            Dist = new SingleProperty(distance);
        }

        public SingleProperty Dist { get; }

        /// <summary>
        /// The direction in degrees.
        /// </summary>
        public float Angle { get; set; }

        public DirectionalType DirectionType { get; set; }

        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.ReferenceLinesLineOffsetDialogTitle); }
        }

        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How lines between two lines are placed: as equal segments, or at a percentage of the gap.
    /// </summary>
    public enum Between2LinesInputMethods
    {
        NumberOfSegments,
        PercentagePlacement
    }
}
