/*
 * Resolves the display settings of one dimension instance into fixed values once, at construction.
 * Most values come from the instance's cascading property set. Line colour, text distance, opacity
 * and line thickness are first taken from the instance's style override when there is one, and a
 * flag records where the override won. Lengths are converted from metres to points, and one
 * DimensionPointOptions is built per point of the definition, each reading this object's
 * StyleOverride.
 */
using System;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
	internal class DimensionOptions
	{
		/// <summary>
		/// 72 points per inch divided by 0.0254 m per inch; for example, a 0.005 m text distance
		/// becomes about 14.17 points.
		/// </summary>
		private const double POINTS_PER_M = 2834.645669291339;

		public Guid Id => _source.Id;

		public string Name => _source.Definition.DisplayName;

		public string Label => _source.DisplayName;

		public string Description => _source.Description;

		public DimensionOrientation Orientation => _orientation;

		public LineStyle LineStyle => _lineStyle;

		public Colour LineColour => _lineColour;

		public EndStyle EndStyle => _endStyle;

		public Colour EndSymbolColour => _endSymbolColour;

		public int Priority => _priority;

		public double TextDistance => _textDistance;

		public double InternalShiftY => _internalShiftY;

		/// <summary>
		/// The only settable value; every other value is fixed once the constructor finishes.
		/// </summary>
		public DistanceStyle DistanceStyle
		{
			get
			{
				return _distanceStyle;
			}
			set
			{
				_distanceStyle = value;
			}
		}

		public bool ShowNegativeValues => _showNegativeValues;

		public bool SurpressOffset => _surpressOffset;

		public bool Combine => _combine;

		public bool IsOpaque => _isOpaque;

		public double TopTickLength => _topTickLength;

		public double BottomTickLength => _bottomTickLength;

		public double MinVisibleDistance => _minVisibleDistance;

		public string MetricUnitsHint => _metricUnitsHint;

		public string ImperialUnitsHint => _imperialUnitsHint;

		public DimensionPointOptions[] Points => _points;

		/// <summary>
		/// Read from the instance on each access rather than stored, so it works inside the
		/// constructor as soon as _source is assigned.
		/// </summary>
		public DimensionStyleOverride StyleOverride => _source.StyleOverride;

		public double? LineThicknessOverride => _lineThicknessOverride;

		public bool IsTextDistanceOverridden => _isTextDistanceOverridden;

		public bool IsOpaqueOverridden => _isOpaqueOverridden;

		public bool IsLineColourOverridden => _isLineColourOverridden;

		/// <summary>
		/// True when the cascade does not report TextDistance as its default value; the style
		/// override is not consulted, so this and IsTextDistanceOverridden are independent.
		/// </summary>
		public bool HasOwnTextDistance => !_source.Properties.IsDefaultValue(nameof(TextDistance));

		private DimensionInstance _source;
		private DimensionOrientation _orientation;

		private LineStyle _lineStyle;
		private Colour _lineColour;

		private EndStyle _endStyle;
		private Colour _endSymbolColour;

		private int _priority;
		private double _textDistance;
		private double _internalShiftY;

		private DistanceStyle _distanceStyle;

		private bool _showNegativeValues;

		private bool _surpressOffset;
		private bool _combine;
		private bool _isOpaque;

		private double _topTickLength;
		private double _bottomTickLength;
		private double _minVisibleDistance;

		private string _metricUnitsHint;
		private string _imperialUnitsHint;

		private DimensionPointOptions[] _points;

		private double? _lineThicknessOverride;

		private bool _isTextDistanceOverridden;
		private bool _isOpaqueOverridden;
		private bool _isLineColourOverridden;

		public DimensionOptions(DimensionInstance instance, ViewportDefinition viewport, ColourParser colours)
		{
			// Must come first, because StyleOverride reads _source and is used below and by each
			// DimensionPointOptions.
			_source = instance;

			CascadingPropertySet propertyCascade = instance.Properties;

			// Orientation, EndStyle and DistanceStyle pass explicit fallbacks (Free, OpenArrow,
			// MeasurePoints) to the lookup, while the other lookups pass none.
			_orientation = propertyCascade.GetEnumPropertyValue("Orientation", DimensionOrientation.Free);

			_lineStyle = propertyCascade.GetEnumPropertyValue<LineStyle>("LineStyle");
			Colour colourValue = default(Colour);
			// An override colour is used for both the line and the end symbols; without one, each
			// is read from its own property.
			if ((StyleOverride != null) && StyleOverride.TryGetColourProperty("LineColour", colours, ref colourValue))
			{
				_isLineColourOverridden = true;
				_lineColour = colourValue;
				_endSymbolColour = colourValue;
			}
			else
			{
				_lineColour = propertyCascade.GetColourPropertyValue("LineColour", colours);
				_endSymbolColour = propertyCascade.GetColourPropertyValue("EndSymbolColour", colours);
			}

			_endStyle = propertyCascade.GetEnumPropertyValue("EndStyle", EndStyle.OpenArrow);

			_priority = propertyCascade.GetIntegerPropertyValue("Priority");

			if ((StyleOverride != null) && StyleOverride.TryGetSizeProperty(nameof(TextDistance), out _textDistance))
			{
				// StyleOverride.TryGetSizeProperty does not apply scaling.
				_textDistance *= POINTS_PER_M;
				_isTextDistanceOverridden = true;
			}
			else
			{
				// Cascade sizes are in metres too, so they get the same scaling as override sizes.
				_textDistance = propertyCascade.GetSizePropertyValue(nameof(TextDistance)) * POINTS_PER_M;
			}
			_internalShiftY = propertyCascade.GetSizePropertyValue(nameof(InternalShiftY)) * POINTS_PER_M;

			_distanceStyle = propertyCascade.GetEnumPropertyValue("DistanceStyle", DistanceStyle.MeasurePoints);

			_showNegativeValues = propertyCascade.GetBoolPropertyValue("ShowNegativeValues");

			_surpressOffset = propertyCascade.GetBoolPropertyValue("SurpressOffset");
			_combine = propertyCascade.GetBoolPropertyValue("Combine");
			// The out argument writes _isOpaque even when the lookup fails, but the else branch
			// then replaces it with the cascade value.
			if ((StyleOverride != null) && StyleOverride.TryGetBoolProperty("IsOpaque", out _isOpaque))
			{
				_isOpaqueOverridden = true;
			}
			else
			{
				_isOpaque = propertyCascade.GetBoolPropertyValue("IsOpaque");
			}
			_topTickLength = propertyCascade.GetSizePropertyValue("TopTickLength") * POINTS_PER_M;
			_bottomTickLength = propertyCascade.GetSizePropertyValue("BottomTickLength") * POINTS_PER_M;
			_minVisibleDistance = propertyCascade.GetSizePropertyValue("MinVisibleDistance") * POINTS_PER_M;

			_metricUnitsHint = propertyCascade.GetStringPropertyValue("MetricUnitsHint");
			_imperialUnitsHint = propertyCascade.GetStringPropertyValue("ImperialUnitsHint");

			// Unlike the other overrides, this one has no cascade fallback: the thickness stays
			// null unless the override supplies it.
			InitialiseLineThicknessOverride();

			int index = 0;
			// The array is sized from Points.Count and filled in enumeration order, so point
			// options keep the definition's point order.
			_points = new DimensionPointOptions[instance.Definition.Points.Count];
			foreach (DimensionPointStyle pointStyle in instance.Definition.Points)
			{
				// Without a viewport the definition's style is used unchanged; with one, the
				// viewport's override styles are applied to it first.
				DimensionPointStyle appliedStyle = (viewport == null) ? pointStyle : viewport.ApplyOverrideStyles(pointStyle);
				// Passes a partly built object; DimensionPointOptions reads only its
				// StyleOverride, which is already available.
				_points[index++] = new DimensionPointOptions(this, appliedStyle, colours);
			}
		}

		public override String ToString()
		{
			return _source.ToString();
		}

		private void InitialiseLineThicknessOverride()
		{
			if ((StyleOverride != null) && StyleOverride.TryGetSizeProperty("LineThickness", out var thickness))
			{
				_lineThicknessOverride = thickness * POINTS_PER_M;
			}
		}
	}
}
