/*
 * Resolves the text, box, marker, tick and joint-range settings of one dimension point into fixed
 * values at construction. InitialiseValues reads each value from the point's cascading property
 * set. Font name, text style, font size, font weight, text colour, text orientation and the box
 * settings are first taken from the parent dimension's style override when present. Only some of
 * those overrides set a matching Is...Overridden flag. Sizes are scaled from metres to points, and
 * the WebsAtJointRanges text is parsed into sorted, merged integer ranges.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
	internal class DimensionPointOptions
	{
		/// <summary>
		/// The same metres-to-points factor as DimensionOptions; for example, a 0.0025 m font size
		/// gives about 7.09 points.
		/// </summary>
		private const double POINTS_PER_M = 2834.645669291339;

		public FramePoint PointId => _pointId;

		public CascadingPropertySet PointOptions => _pointOptions;

		public string FontName => _fontName;

		public TextStyle TextStyle => _textStyle;

		public double FontSize => _fontSize;

		public double FontWeight => _fontWeight;

		public Colour TextColour => _textColour;

		public TextOrientation TextOrientation => _textOrientation;

		public TextPosition TextPosition => _textPosition;

		public string TextFormat => _textFormat;

		public DistanceStyle DistanceStyle => _distanceStyle;

		public DistanceValue DistanceValue => _distanceValue;

		public DistanceLocation DistanceTextLocation => _distanceTextLocation;

		public bool ShowBox => _showBox;

		public Colour BoxColour => _boxColour;

		public bool ShowMarker => _showMarker;

		public MarkerStyle MarkerStyle => _markerStyle;

		public Colour MarkerColour => _markerColour;

		public double MarkerRadius => _markerRadius;

		public TickStyle TickStyle => _tickStyle;

		public Colour TickColour => _tickColour;

		public bool HasTickColour => _hasTickColour;

		public int Part => _part;

		public int Side => _side;

		/// <summary>
		/// Sorted by minimum with overlapping and adjacent ranges merged; empty when nothing
		/// parses.
		/// </summary>
		public IntegerRange[] JointWebCountRanges => _jointWebCountRanges;

		public bool IsTextStyleOverridden => _isTextStyleOverridden;

		public bool IsTextColourOverridden => _isTextColourOverridden;

		public bool IsShowBoxOverridden => _isShowBoxOverridden;

		public bool IsBoxColourOverridden => _isBoxColourOverridden;

		private readonly FramePoint _pointId;
		private readonly CascadingPropertySet _pointOptions;

		private string _fontName;
		private TextStyle _textStyle;
		private double _fontSize;
		private double _fontWeight;
		private Colour _textColour;
		private TextOrientation _textOrientation;
		private TextPosition _textPosition;
		private string _textFormat;

		private DistanceStyle _distanceStyle;
		private DistanceValue _distanceValue;
		private DistanceLocation _distanceTextLocation;

		private bool _showBox;
		private Colour _boxColour;

		private bool _showMarker;
		private MarkerStyle _markerStyle;
		private Colour _markerColour;
		private double _markerRadius;

		private TickStyle _tickStyle;
		private Colour _tickColour;
		private bool _hasTickColour;

		private int _part;
		private int _side;
		private IntegerRange[] _jointWebCountRanges;

		private bool _isTextStyleOverridden;
		private bool _isTextColourOverridden;
		private bool _isShowBoxOverridden;
		private bool _isBoxColourOverridden;

		public DimensionPointOptions(DimensionOptions parent, DimensionPointStyle style, ColourParser colours)
		{
			_pointId = style.PointId;
			_pointOptions = style.PointOptions;

			InitialiseValues(parent, style.PointOptions, colours);
		}

		private void InitialiseValues(DimensionOptions parent, CascadingPropertySet style, ColourParser colours)
		{
			// The override belongs to the parent dimension, so the same override values reach
			// every point of it. Each ?. result is compared with true, so a null override and a
			// failed lookup both fall back to the cascade.
			DimensionStyleOverride pointOverride = parent.StyleOverride;
			if (pointOverride?.TryGetStringProperty("FontName", out _fontName) != true)
			{
				_fontName = style.GetStringPropertyValue("FontName");
			}

			if (pointOverride?.TryGetEnumProperty("TextStyle", ref _textStyle) == true)
			{
				_isTextStyleOverridden = true;
			}
			else
			{
				_textStyle = style.GetEnumPropertyValue<TextStyle>("TextStyle");
			}

			// Override sizes arrive unscaled, so both branches end in points.
			if (pointOverride?.TryGetSizeProperty("FontSize", out _fontSize) == true)
			{
				_fontSize *= POINTS_PER_M;
			}
			else
			{
				_fontSize = style.GetSizePropertyValue(nameof(FontSize)) * POINTS_PER_M;
			}

			// FontWeight is a plain number and is not scaled.
			if (pointOverride?.TryGetDoubleProperty("FontWeight", out _fontWeight) != true)
			{
				_fontWeight = style.GetDoublePropertyValue(nameof(FontWeight));
			}
			Colour colourValue = default(Colour);
			if ((pointOverride != null) && pointOverride.TryGetColourProperty("TextColour", colours, ref colourValue))
			{
				_isTextColourOverridden = true;
				_textColour = colourValue;
			}
			else
			{
				_textColour = style.GetColourPropertyValue("TextColour", colours);
			}

			// Like FontName, FontSize and FontWeight, an overridden TextOrientation sets no flag.
			if (pointOverride?.TryGetEnumProperty("TextOrientation", ref _textOrientation) != true)
			{
				_textOrientation = style.GetEnumPropertyValue<TextOrientation>("TextOrientation");
			}

			// From here on, apart from ShowBox and BoxColour, values come only from the point's
			// own cascade.
			_textPosition = style.GetEnumPropertyValue<TextPosition>("TextPosition");
			_textFormat = style.GetStringPropertyValue("TextFormat");

			// This is the point's own value and is separate from the dimension-level DistanceStyle
			// in DimensionOptions.
			_distanceStyle = style.GetEnumPropertyValue<DistanceStyle>("DistanceStyle");
			_distanceValue = style.GetEnumPropertyValue<DistanceValue>("DistanceValue");
			_distanceTextLocation = style.GetEnumPropertyValue<DistanceLocation>("DistanceTextLocation");

			bool flag;
			if ((pointOverride != null) && pointOverride.TryGetBoolProperty("ShowBox", out flag))
			{
				_showBox = flag;
				_isShowBoxOverridden = true;
			}
			else
			{
				_showBox = style.GetBoolPropertyValue("ShowBox");
			}
			Colour boxColourValue = default(Colour);
			if ((pointOverride != null) && pointOverride.TryGetColourProperty("BoxColour", colours, ref boxColourValue))
			{
				_isBoxColourOverridden = true;
				_boxColour = boxColourValue;
			}
			else
			{
				_boxColour = style.GetColourPropertyValue("BoxColour", colours);
			}

			_showMarker = style.GetBoolPropertyValue("ShowMarker");
			_markerStyle = style.GetEnumPropertyValue<MarkerStyle>("MarkerStyle");
			_markerColour = style.GetColourPropertyValue("MarkerColour", colours);
			_markerRadius = style.GetSizePropertyValue("MarkerRadius") * POINTS_PER_M;

			_tickStyle = style.GetEnumPropertyValue<TickStyle>("TickStyle");
			_tickColour = style.GetColourPropertyValue("TickColour", colours);
			BaseProperty tickColourProperty;
			// _tickColour is always resolved and may be inherited; this flag is true only when
			// TickColour is set on this property set itself, and the found property is not used.
			_hasTickColour = style.TryFindNonInheritedProperty("TickColour", out tickColourProperty);

			_part = style.GetIntegerPropertyValue("Part");
			_side = style.GetIntegerPropertyValue("Side");

			// A missing or blank string yields the shared empty array.
			var idRange = style.GetStringPropertyValue("WebsAtJointRanges");
			_jointWebCountRanges = ParseJointIdRanges(idRange);
		}

		/// <summary>
		/// A shared zero-length result, so blank or unparseable input creates no new array.
		/// </summary>
		private static readonly IntegerRange[] _emptyRange = new IntegerRange[0];

		/// <summary>
		/// Accepts comma-separated entries that are either a single integer or min-max, with
		/// whitespace around the numbers and invariant-culture parsing. Entries that fail to parse
		/// are dropped without error. The first hyphen splits an entry, so a value written with a
		/// leading minus sign leaves an empty minimum and is dropped. A single value n becomes the
		/// range n to n.
		/// </summary>
		private static IntegerRange[] ParseJointIdRanges(string jointIdRangeText)
		{
			if (String.IsNullOrWhiteSpace(jointIdRangeText))
			{
				return _emptyRange;
			}

			var ranges = new List<IntegerRange>();

			// Empty pieces, such as one after a trailing comma, are removed here; whitespace-only
			// pieces remain but fail to parse.
			var idRanges = jointIdRangeText.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			var parseFormat = (IFormatProvider)CultureInfo.InvariantCulture;
			foreach (var idRange in idRanges)
			{
				var hyphenIndex = idRange.IndexOf('-');
				if (hyphenIndex < 0)
				{
					int value;
					if (int.TryParse(idRange, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, parseFormat, out value))
					{
						ranges.Add(new IntegerRange(value, value));
					}
				}
				else
				{
					var minText = idRange.Substring(0, hyphenIndex);
					var maxText = idRange.Substring(hyphenIndex + 1);
					int minValue;
					int maxValue;
					if (int.TryParse(minText, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, parseFormat, out minValue) &&
						int.TryParse(maxText, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, parseFormat, out maxValue))
					{
						// Minimum and maximum are kept as written, even when the first number is
						// larger.
						ranges.Add(new IntegerRange(minValue, maxValue));
					}
				}
			}
			// Sorts by minimum, then folds each range into the previous one when it overlaps or
			// touches it. For example, "7, 1-3, 4-5, 10" sorts to 1-3, 4-5, 7, 10; 4-1 is 3, not
			// above 3, so 1-3 and 4-5 become 1-5, while 7 and 10 stay apart, giving 1-5, 7, 10.
			if (ranges.Count > 0)
			{
				ranges.Sort(IntegerRangeComparer.Instance);
				var current = ranges[0];
				int index = 1;
				while (index < ranges.Count)
				{
					var next = ranges[index];
					if (next.Minimum - 1 <= current.Maximum)
					{
						current = new IntegerRange(Math.Min(current.Minimum, next.Minimum), Math.Max(current.Maximum, next.Maximum));
						// The merged range replaces the previous slot and next is removed, so
						// index stays put and the following range is tested against the widened
						// one.
						ranges[index - 1] = current;
						ranges.RemoveAt(index);
					}
					else
					{
						current = next;
						++index;
					}
				}
				return ranges.ToArray();
			}

			return _emptyRange;
		}

		private class IntegerRangeComparer : IComparer<IntegerRange>
		{
			public static readonly IntegerRangeComparer Instance = new IntegerRangeComparer();

			/// <summary>
			/// Only Minimum is compared, so ranges with the same minimum count as equal and their
			/// relative order after Sort is not fixed.
			/// </summary>
			public int Compare(IntegerRange lhs, IntegerRange rhs)
			{
				return (lhs.Minimum == rhs.Minimum) ? 0 : ((lhs.Minimum < rhs.Minimum) ? -1 : 1);
			}
		}
	}
}
