using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>
    /// The options of a dimension point (its <see cref="DimensionPointStyle.PointOptions"/>), read
    /// under their names with the defaults the renderer reads them with; the names are the option
    /// names the report items set. The options every point has are here, those of one kind of
    /// frame point in the sets derived from it.
    /// </summary>
    public class PropertySet
    {
        public PropertySet(CascadingPropertySet options)
        {
            Options = options;
        }

        protected CascadingPropertySet Options { get; }

        /// <summary>In metres.</summary>
        public double FontSize => Options.GetSizePropertyValue(nameof(FontSize));

        public TextPosition TextPosition => Options.GetEnumPropertyValue<TextPosition>(nameof(TextPosition));

        public DistanceStyle DistanceStyle => Options.GetEnumPropertyValue<DistanceStyle>(nameof(DistanceStyle));

        public DistanceValue DistanceValue => Options.GetEnumPropertyValue<DistanceValue>(nameof(DistanceValue));

        public DistanceLocation DistanceTextLocation => Options.GetEnumPropertyValue<DistanceLocation>(nameof(DistanceTextLocation));

        public PointPosition PointPosition => Options.GetEnumPropertyValue(nameof(PointPosition), PointPosition.Left);
    }

    /// <summary>The options of the jig tab (and plate and vertical jig) points.</summary>
    public class JigTabPoints : PropertySet
    {
        public JigTabPoints(CascadingPropertySet options) : base(options) { }

        public TrussPoint TrussPoint => Options.GetEnumPropertyValue(nameof(TrussPoint), TrussPoint.RafterLeftMiddle);

        public bool UseHorizontalTopChordOnly => Options.GetBoolPropertyValue(nameof(UseHorizontalTopChordOnly), false);
    }

    /// <summary>The options of the bottom chord points.</summary>
    public class BottomChordPoints : PropertySet
    {
        public BottomChordPoints(CascadingPropertySet options) : base(options) { }

        public ExtremeBearingPoint ExtremeBearingPoint => Options.GetEnumPropertyValue(nameof(ExtremeBearingPoint), ExtremeBearingPoint.BottomChordExtremeBearing);

        public BearingSupportFilter BearingSupportFilter => Options.GetEnumPropertyValue(nameof(BearingSupportFilter), BearingSupportFilter.BearingSupportsOnly);

        public bool UseHeuristicForRafters => Options.GetBoolPropertyValue(nameof(UseHeuristicForRafters), false);
    }

    /// <summary>The options of the vertex points.</summary>
    public class VertexPoints : PropertySet
    {
        public VertexPoints(CascadingPropertySet options) : base(options) { }

        public FrameSide Side => Options.GetEnumPropertyValue(nameof(Side), FrameSide.Nearest);
    }

    /// <summary>The options of the mitre vertex points.</summary>
    public class MitreVertexPoints : VertexPoints
    {
        public MitreVertexPoints(CascadingPropertySet options) : base(options) { }

        public bool ShowAngleValue => Options.GetBoolPropertyValue(nameof(ShowAngleValue));
    }

    /// <summary>The options of the hanger points.</summary>
    public class HangerPoints : PropertySet
    {
        public HangerPoints(CascadingPropertySet options) : base(options) { }

        public HangerSelection HangerSelection => Options.GetEnumPropertyValue(nameof(HangerSelection), HangerSelection.Both);
    }

    /// <summary>The options of the sole points.</summary>
    public class SolePoints : PropertySet
    {
        public SolePoints(CascadingPropertySet options) : base(options) { }

        public bool RightMostOnly => Options.GetBoolPropertyValue(nameof(RightMostOnly), false);
    }

    /// <summary>The options of the nogging member points.</summary>
    public class NoggingMemberPoints : PropertySet
    {
        public NoggingMemberPoints(CascadingPropertySet options) : base(options) { }

        public bool RightMostOnly => Options.GetBoolPropertyValue(nameof(RightMostOnly), false);
    }
}
