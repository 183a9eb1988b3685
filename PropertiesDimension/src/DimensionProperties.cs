using System;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a dimension line is laid out. A stream written before Scan was added reads the values
    /// above Shifted one lower (the entity raises them).
    /// </summary>
    public enum DimensionStyles
    {
        Default,
        Basic,
        Horizontal,
        Shifted,
        Scan,
        Constant,
        Angle
    }

    /// <summary>
    /// Where a dimension's text sits along its line.
    /// </summary>
    public enum DimensionTextAlignment
    {
        Centered,
        Start,
        End,
        Relative,
        UserSelected,
        CenteredOutsideStart,
        CenteredOutsideEnd,
        Interior,
        InteriorHead,
        InteriorTail,
        ExteriorHead,
        ExteriorTail,
        Outside,
        // Part 186's report drawing helper: text set to the left or right of the line, or kept
        // level whatever the line's angle.
        Left,
        Right,
        Rotated_0Degrees
    }

    /// <summary>
    /// Whether the extension lines' offset is measured from the measured points (External) or back
    /// from the dimension line (Internal).
    /// </summary>
    public enum ExtensionLineOffsetType
    {
        External,
        Internal
    }

    /// <summary>
    /// A dimension's display properties: its style, angles, text, extension lines and end markers.
    /// </summary>
    [Serializable]
    public class DimensionPropertiesBase : IDimensionProperties
    {
        public DimensionStyles DimensionStyle { get; set; }

        /// <summary>The dimension line's angle (radians).</summary>
        public float Angle { get; set; }

        /// <summary>The text's angle relative to the dimension line (radians).</summary>
        public float TextAngle { get; set; }

        public bool TextAutoRotate { get; set; }

        public DimensionTextAlignment TextAlignment { get; set; }

        /// <summary>The text drawn in place of the measured length; null draws the length.</summary>
        public string TextOverride { get; set; }

        public DimensionType DimensionType { get; set; }

        public DimensionPlacement DimensionPlacement { get; set; }

        public bool ExtsOn { get; set; }

        public float ExtOffset { get; set; }

        public ExtensionLineOffsetType ExtensionOffsetType { get; set; }

        public float ExtTail { get; set; }

        public EndStyles StartEndStyle { get; set; }

        public EndStyles EndEndStyle { get; set; }

        /// <summary>The end markers' size as a share of the text height.</summary>
        public float MarkerPercentage { get; set; }

        public float ArrowSegmentAngleWide { get; set; }

        public float ArrowSegmentAngleNarrow { get; set; }

        public bool IsScanLine { get; set; }

        /// <summary>The color the dimension draws in; null keeps the mask's color.</summary>
        public RuntimeDrawingData DimensionColor { get; set; }

        /// <summary>
        /// A copy the dimension can change on its own.
        /// </summary>
        public virtual DimensionPropertiesBase CopyProperties()
        {
            return (DimensionPropertiesBase)MemberwiseClone();
        }
    }

    /// <summary>
    /// How far a chalk line's axes reach: their set length, or out to the top of the wall.
    /// </summary>
    public enum ChalkLineAxisExtents
    {
        FixedLength,
        TopOfWall
    }

    /// <summary>
    /// A chalk line's display properties: its axes' reach, its origin's size and its color.
    /// </summary>
    [Serializable]
    public class ChalkLineProperties
    {
        public ChalkLineProperties()
        {
        }

        public ChalkLineProperties(ChalkLineProperties toCopy)
        {
            AxisLength = toCopy.AxisLength;
            AxisExtents = toCopy.AxisExtents;
            OriginRadius = toCopy.OriginRadius;
            ChalkLineColor = toCopy.ChalkLineColor;
        }

        public float AxisLength { get; set; }

        public ChalkLineAxisExtents AxisExtents { get; set; }

        public float OriginRadius { get; set; }

        public RuntimeDrawingData ChalkLineColor { get; set; }
    }

    /// <summary>
    /// A dimension annotation's display properties.
    /// </summary>
    [Serializable]
    public class DimensionAnnotationProperties : DimensionPropertiesBase
    {
    }
}
