using System;
using LormeNix.DisplayProperties;
using Strings = Daldaren.LocalizedStrings.Strings;

// The grids and designed dialogs that part 190's reference-line and arc/spline input show
// (written from their callers; no part declares them).
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A whole number shown as one row of a grid.
    /// </summary>
    [Serializable]
    public class IntegerProperty
    {
        public IntegerProperty(int value)
        {
            Value = value;
        }

        public int Value { get; set; }
    }

    /// <summary>
    /// Lines placed between two lines: a number of equal segments, or one line at a fraction of
    /// the gap.
    /// </summary>
    [Serializable]
    public class Between2LinesProperties : DisplayPropertiesBase
    {
        public EnumPicker InputMethod { get; } = new EnumPicker(Between2LinesInputMethods.NumberOfSegments);

        public IntegerProperty DisplayNumberOfSegments { get; } = new IntegerProperty(1);

        /// <summary>
        /// Where the line goes, as a fraction of the gap from the first line.
        /// </summary>
        public SingleProperty DisplayPercent { get; } = new SingleProperty(0.5f);

        /// <summary>
        /// Whether the number of segments is hidden (only a placement is offered).
        /// </summary>
        public bool DisableDisplayNumberOfSegments { get; set; }

        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.ReferenceLinesBetween2LinesDialogTitle); }
        }

        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }
    }

    /// <summary>
    /// A line through a point at a slope, offset by a distance.
    /// </summary>
    [Serializable]
    public class PointSlopeProperties : DisplayPropertiesBase
    {
        public PointSlopeProperties(float slope)
        {
            DisplaySlope = new SingleProperty(slope);
        }

        public SingleProperty DisplaySlope { get; }

        public SingleProperty DisplayOffset { get; } = new SingleProperty(0);

        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.ReferenceLinesPointSlopeDialogTitle); }
        }

        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }
    }

    /// <summary>
    /// How an arc is input and split into segments.
    /// </summary>
    [Serializable]
    public class ArcInputProperties : IArcInputProperties
    {
        public ArcInputMethod InputMethod { get; set; }

        public float OffsetDistance { get; set; }

        public ArcSegmentAllocationType SegmentAllocation { get; set; }

        public float SegmentLength { get; set; }

        public int SegmentQuantity { get; set; } = 1;

        public bool UseSegments { get; set; }
    }

    /// <summary>
    /// The arc input's grid: the arc's settings and the input's options.
    /// </summary>
    [Serializable]
    public class DisplayArcInputProperties : DisplayPropertiesBase, IDisplayArcInputProperties
    {
        public IArcInputProperties ArcProperties { get; } = new ArcInputProperties();

        public ArcInputOptions InputOptions { get; set; }

        public override string DisplayPropertyName
        {
            get { return "Arc"; }
        }

        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }
    }

    /// <summary>
    /// How a spline is input and how tight it runs through its points.
    /// </summary>
    [Serializable]
    public class SplineInputProperties : ISplineInputProperties
    {
        public Daldaren.DisplayProperties.SplineInputMethod InputMethod { get; set; }

        public float Tension { get; set; } = 0.5f;
    }

    /// <summary>
    /// The spline input's grid.
    /// </summary>
    [Serializable]
    public class DisplaySplineInputProperties : DisplayPropertiesBase, IDisplaySplineInputProperties
    {
        public ISplineInputProperties SplineProperties { get; } = new SplineInputProperties();

        public bool CanEditInputType { get; set; } = true;

        public override string DisplayPropertyName
        {
            get { return "Spline"; }
        }

        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }
    }
}

namespace Daldaren.Shared
{
    public partial interface IArcInputProperties
    {
        /// <summary>
        /// Whether the arc is input as straight segments.
        /// </summary>
        bool UseSegments { get; }
    }

    public partial interface ISplineInputProperties
    {
        float Tension { get; }
    }
}

namespace Daldaren.Shared.DesignedDialogs
{
    /// <summary>
    /// The dialog of an X and Y offset (XYOffsetProperties).
    /// </summary>
    public class XYOffsetDialog : DialogFormBase
    {
        public XYOffsetDialog()
        {
        }

        public XYOffsetDialog(DisplayPropertiesBase dispProps) : base(dispProps)
        {
        }
    }

    /// <summary>
    /// The dialog of a distance in a direction (DistanceProperties).
    /// </summary>
    public class DirectionalDialog : DialogFormBase
    {
        public DirectionalDialog()
        {
        }

        public DirectionalDialog(DisplayPropertiesBase dispProps) : base(dispProps)
        {
        }
    }

    /// <summary>
    /// The dialog of lines between two lines (Between2LinesProperties).
    /// </summary>
    public class Between2LinesDialog : DialogFormBase
    {
        public Between2LinesDialog()
        {
        }

        public Between2LinesDialog(DisplayPropertiesBase dispProps) : base(dispProps)
        {
        }
    }

    /// <summary>
    /// The dialog of a line through a point at a slope (PointSlopeProperties).
    /// </summary>
    public class PointSlopeDialog : DialogFormBase
    {
        public PointSlopeDialog()
        {
        }

        public PointSlopeDialog(DisplayPropertiesBase dispProps) : base(dispProps)
        {
        }
    }
}
