using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;

using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core 
{
	///<summary>
	/// Size of an item on a report
	///</summary>
	[Serializable]
	[TypeConverter(typeof(RSizeConverter))]
	public class RSize : ReportLink
	{
		/// <summary>
		/// The name under which the designer's wrapper of a size tells that its laid-out value
		/// changed.
		/// </summary>
		public const string LayoutValuePropertyName = "LayoutValue";

		#region Conversion Constants
		public const double PixelsPerInch = 96;	// GDI+ always assumes 96 pixels per inch
		public const double WpfUnitsPerInch = 96;	// WPF always assumes 96 WPF units per inch
		public const double PointsPerInch = 72.27;   // don't know why 72.27 and not 72
		public const double DefaultZeroTolerance = 0.0001;      // tolerance used to compare doubles against zero
		#endregion

		/// <summary>
		/// Sizes evaluated above this many points are logged as errors in Initialise but are still
		/// kept.
		/// </summary>
		private const double _specificationMaximumSize = 11563.2;
		private const decimal _millimetresPerCentimetre = 10M;
		private const decimal _millimetresPerInch = 25.4M;
		private const decimal _pointsPerInch = (decimal)PointsPerInch;
		private const decimal _pointsPerPica = 12M;
		private const decimal _pointsPerTwip = 0.05M;
		private const decimal _pixelsPerInch = (decimal)PixelsPerInch;
		private const decimal _wpfUnitsPerInch = (decimal)WpfUnitsPerInch;

		/// <summary>
		/// An RSize counts as empty only when its original text is exactly this string, so any
		/// other spelling of zero, such as "0pt", is not empty.
		/// </summary>
		private const string _emptyOriginal = "0.0pt";

		/// <summary>
		/// Each factor is the number of points in one unit. For example, Centimetres is 72.27 /
		/// 25.4 * 10 ≈ 28.45 points, and Pixels is 72.27 / 96 ≈ 0.753 points. Decimal arithmetic
		/// keeps the ratios exact before the table is cast to double.
		/// </summary>
		private static readonly Dictionary<RSizeUnit, decimal> _conversionFactorsByUnit = new Dictionary<RSizeUnit, decimal>
		{
			{ RSizeUnit.Centimetres, _pointsPerInch / _millimetresPerInch * _millimetresPerCentimetre },
			{ RSizeUnit.Millimetres, _pointsPerInch / _millimetresPerInch },
			{ RSizeUnit.Inches, _pointsPerInch },
			{ RSizeUnit.Points, 1.0M },
			{ RSizeUnit.Picas, 12M },
			{ RSizeUnit.Twips, 0.05M },
			{ RSizeUnit.Pixels, _pointsPerInch / _pixelsPerInch },	// gdi+ always assumes 96 pixels per inch
			{ RSizeUnit.WpfUnits, _pointsPerInch / _wpfUnitsPerInch }	// wpf always assumes 96 WPF units per inch
		};

		private static readonly Dictionary<RSizeUnit, String> _formatsByUnit = new Dictionary<RSizeUnit, String>
		{
			{ RSizeUnit.Centimetres, "{0:0.##}cm" },
			{ RSizeUnit.Millimetres, "{0:0.#}mm" },
			{ RSizeUnit.Inches, "{0:0.###}in" },
			{ RSizeUnit.Points, "{0:0.##}pt" },
			{ RSizeUnit.Picas, "{0:0.##}pc" },
			{ RSizeUnit.Twips, "{0:0.#}twips" },
			{ RSizeUnit.Pixels, "{0:0.##}px" },
			{ RSizeUnit.WpfUnits, "{0:0.##}WPF units" },
			{ RSizeUnit.Star, "{0:0.##}*" },
			{ RSizeUnit.Percent, "{0:0.##}%" },
			{ RSizeUnit.PercentWidth, "{0:0.##}%w" },
			{ RSizeUnit.PercentHeight, "{0:0.##}%h" },
			{ RSizeUnit.PercentPage, "{0:0.##}%p" },
			{ RSizeUnit.PercentPageWidth, "{0:0.##}%pw" },
			{ RSizeUnit.PercentPageHeight, "{0:0.##}%ph" },
		};

		private static readonly Dictionary<RSizeUnit, String> _precisionformatsByUnit = new Dictionary<RSizeUnit, String>
		{
			{ RSizeUnit.Centimetres, "{0:0.#########}cm" },
			{ RSizeUnit.Millimetres, "{0:0.#########}mm" },
			{ RSizeUnit.Inches, "{0:0.#########}in" },
			{ RSizeUnit.Points, "{0:0.#########}pt" },
			{ RSizeUnit.Picas, "{0:0.#########}pc" },
			{ RSizeUnit.Twips, "{0:0.#########}twips" },
			{ RSizeUnit.Pixels, "{0:0.#########}px" },
			{ RSizeUnit.WpfUnits, "{0:0.#########}WPF units" },
			{ RSizeUnit.Star, "{0:0.#########}*" },
			{ RSizeUnit.Percent, "{0:0.#########}%" },
			{ RSizeUnit.PercentWidth, "{0:0.#########}%w" },
			{ RSizeUnit.PercentHeight, "{0:0.#########}%h" },
			{ RSizeUnit.PercentPage, "{0:0.#########}%p" },
			{ RSizeUnit.PercentPageWidth, "{0:0.#########}%pw" },
			{ RSizeUnit.PercentPageHeight, "{0:0.#########}%ph" },
		};

		private static readonly double[][] _conversionFactors;

		private double _points;		// the stored size
		private String _original;       // original string for size information
		private readonly RelativeTo _relativeTo;	// if _isRelative is true this stores reference for relative values
		private RSizeExpression _expression;	// the parsed _original string
		private bool _isRelative;	// is the size relative?
		private bool _isExpression;	// is the size an expression?
		private bool _isStarSize;	// is the size a star size?
		private double _starSizeMagnitude;	// the star size magnitude

		static RSize()
		{
			// lookup table the avoids having to to switch on conversion units computing the factor every time called.
			_conversionFactors = CollectionHelper.CreateSquareArray<double>(GetEnumMaxValue(typeof(RSizeUnit)) + 1);
			foreach (RSizeUnit rhsue in _conversionFactorsByUnit.Keys)
			{
				foreach (RSizeUnit lhsue in _conversionFactorsByUnit.Keys)
				{
					// Row index is the source unit and column index the target, so a length times
					// _conversionFactors[from][to] gives the target unit. Each entry is the ratio
					// of the two points-per-unit factors, e.g. [Inches][Points] = 72.27 / 1 =
					// 72.27 and [Points][Inches] = 1 / 72.27.
					_conversionFactors[(int)rhsue][(int)lhsue] = (double)(_conversionFactorsByUnit[rhsue] / _conversionFactorsByUnit[lhsue]);
				}
			}
		}

		public RSize(ReportDefn reportDefinition, ReportLink parent, XmlNode node, RelativeTo relativeTo) :
			this(reportDefinition, parent, node.InnerText, relativeTo)
		{ }

		public RSize(ReportDefn reportDefinition, ReportLink parent, String size, RelativeTo relativeTo) :
			base(reportDefinition, parent)
		{
			_relativeTo = relativeTo;
			if(!String.IsNullOrWhiteSpace(size))
				Initialise(size);
		}

		public static RSize CreateEmpty(ReportDefn reportDefinition, ReportLink parent, RelativeTo relativeTo)
		{
			return new RSize(reportDefinition, parent, _emptyOriginal, relativeTo);
		}

		#region Properties

		///<summary>
		/// The size in internal report units (currently points).
		///</summary>
		public double Value { get { return _points; } set { _points = value; } }

		///<summary>
		///The original string value of the size.
		///<para/>This string is the only value saved if the size is serialized.
		///</summary>
		internal String Original { get { return _original; } set { _original = value; } }

		/// <summary>
		/// Is the size empty
		/// </summary>
		internal bool IsEmpty { get { return (_original == _emptyOriginal); } }

		/// <summary>
		/// Is the size a relative size
		/// </summary>
		internal bool IsRelative { get { return _isRelative; } }

		/// <summary>
		/// Is the size an expression
		/// </summary>
		internal bool IsExpression { get { return _isExpression; } }

		/// <summary>
		/// Is the size a star size
		/// </summary>
		internal bool IsStarSize { get { return _isStarSize; } private set { _isStarSize = value; } }

		/// <summary>
		/// The star size magnitude
		/// </summary>
		internal double StarSizeMagnitude { get { return _starSizeMagnitude; } private set { _starSizeMagnitude = value; } }

		/// <summary>
		/// The dimension this size is releative to
		/// </summary>
		internal RelativeTo RelativeDimension { get { return _relativeTo; } }

		/// <summary>
		/// The size of the RectangularReportItem in pixels
		/// </summary>
		internal int Pixels { get { return ConvertTruncate(_points, RSizeUnit.Points, RSizeUnit.Pixels); } }

		/// <summary>
		/// The number of points in the size
		/// </summary>
		internal float Points { get { return (float)_points; } }

		/// <summary>
		/// The number of points in the size
		/// </summary>
		internal double PointsDouble { get { return _points; } set { _points = value; } }

		/// <summary>
		/// The size of the RectangularReportItem in inches
		/// </summary>
		internal float Inches { get { return Convert(_points, RSizeUnit.Points, RSizeUnit.Inches); } }

		/// <summary>
		/// The size of the RectangularReportItem in twips
		/// </summary>
		internal int Twips { get { return ConvertInt(_points, RSizeUnit.Points, RSizeUnit.Twips); } }

		/// <summary>
		/// The size of the RectangularReportItem in WPF units
		/// </summary>
		internal double WpfUnits { get { return ConvertDouble(_points, RSizeUnit.Points, RSizeUnit.WpfUnits); } }

		/// <summary>
		/// Gets the Size Unit type or if IsExpression then the unit type of the Size value.
		/// </summary>
		internal RSizeUnit? UnitType
		{
			get
			{
				if(!_isExpression)
				{
					RSizeValue sizeValue = _expression as RSizeValue;
					if(sizeValue != null)
						return sizeValue.UnitType;
				}
				return null;
			}
		}

		private ReportLog Log 
		{
			get 
			{ 
				return OwnerReport?.Log;
			}
		}
		#endregion

		/// <summary>
		/// Peforms the final pass processing of the RSize.
		/// </summary>
		internal override void FinalPass()
		{
			// NOTE: currently does nothing
		}

		/// <summary>
		/// Peforms the final pass processing of the RSize.
		/// </summary>
		internal override void LayoutFinalPass()
		{
			// do not log errors here because we evaluate during report run
			// e.g. DataRegion.Size computes a size even for non relative values because report state changes
			// thats the only time we know correct sizing of datapoints
			if(_expression != null && _expression.IsRelative())
			{
				ISizeScope relativeSizeScopeObject;
				if(TryGetSizeScope(out relativeSizeScopeObject))
				{
					// Relative sizes are clamped at 0 so a relative expression can never produce a
					// negative extent. Without a size scope there is nothing to measure against,
					// so the size collapses to 0.
					_points = (Math.Max(_expression.EvaluateRelative(this, _relativeTo, relativeSizeScopeObject), 0));
				}
				else
				{
					_points = 0;
				}
			}
		}

		/// <summary>
		/// Default string representation is just the Original value.
		/// </summary>
		/// <returns>String representation of RSize.</returns>
		public override string ToString()
		{
			return _original;
		}

		/// <summary>
		/// Get the relative unit size of the unit type associated with this size (if any).
		/// </summary>
		public bool TryGetRelativeResizeDelta(out double relativeUnitSize)
		{
			// only non expression relative sizes have a unit resize delta
			if(_isRelative && !_isExpression && !_isStarSize)
			{
				RSizeUnit? unitType = UnitType;
				if(unitType.HasValue)
				{
					relativeUnitSize = GetUnitSize(unitType.Value, this, RSizeUnit.Points, _relativeTo);
					return true;
				}
			}
			relativeUnitSize = 0;
			return false;
		}

		/// <summary>
		/// Called from designer to update the size.
		/// </summary>
		internal void Update(String size)
		{
			RSizeExpression tmpExpression = null;
			if(!RSizeParser.Instance.Parse(size, out tmpExpression))
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), size));

			List<String> errors = tmpExpression.GetDesignTimeErrors();
			if(errors.Count > 0)
				throw new ArgumentException(String.Join(Environment.NewLine, errors));

			if(tmpExpression.IsStarSize() && !IsStarSizingAllowed())
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), size) + EngineResourceHelper.GetResourceString("RDLEngine_RSize_StarSizeNotAllowedError"));

			ISizeScope relativeSizeScopeObject = null;
			if(tmpExpression.IsRelative())
			{
				// Star state is set from the candidate expression before TryGetSizeScope runs,
				// because the scope lookup may depend on whether this size is a star size. The
				// finally block restores the old state, so a failed update leaves the object
				// unchanged.
				bool savedIsStarSize = _isStarSize;
				double savedStarSizeMagnitude = _starSizeMagnitude;
				try
				{
					_isStarSize = tmpExpression.IsStarSize();
					_starSizeMagnitude = tmpExpression.StarSizeMagnitude();
					if(!TryGetSizeScope(out relativeSizeScopeObject))
						throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), size) + EngineResourceHelper.GetResourceString("RDLEngine_RSize_RelativeSizeError"));
				}
				finally
				{
					_isStarSize = savedIsStarSize;
					_starSizeMagnitude = savedStarSizeMagnitude;
				}
			}

			// Fields are assigned only after every validation above has passed, so a thrown
			// ArgumentException leaves the previous size intact.
			_original = size;
			_expression = tmpExpression;
			_isRelative = _expression.IsRelative();
			_isExpression = !(_expression is RSizeValue);
			_isStarSize = _expression.IsStarSize();
			_starSizeMagnitude = _expression.StarSizeMagnitude();
			if(!_isRelative)
			{
				// Update clamps every absolute size at 0. Initialise clamps only expressions, so a
				// negative literal can survive there and be reported.
				_points = Math.Max(_expression.Evaluate(), 0);
			}
			else
			{
				if(relativeSizeScopeObject != null)
				{
					_points = (Math.Max(_expression.EvaluateRelative(this, _relativeTo, relativeSizeScopeObject), 0));
				}
				else
				{
					_points = 0;
				}
			}
		}

		/// <summary>
		/// Evaluates _points of relative or star size sizes.
		/// </summary>
		/// <returns>true if the size changed</returns>
		internal bool Refresh()
		{
			if(_isRelative)
			{
				double newPoints = 0;
				ISizeScope relativeSizeScopeObject;
				if(TryGetSizeScope(out relativeSizeScopeObject))
				{
					newPoints = (Math.Max(_expression.EvaluateRelative(this, _relativeTo, relativeSizeScopeObject), 0));
				}
				else
				{
					newPoints = 0;
				}
				// Exact comparison is deliberate: any change in the evaluated value, however
				// small, is reported, so dependent layout can recompute.
				if(_points != newPoints)
				{
					_points = newPoints;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Re-compute the size which produced the given value
		///	<para/>Typically used to convert the meausred size on the recieve side of a drag and drop operation.
		/// </summary>
		/// <param name="points">Value to match</param>
		/// <returns></returns>
		internal String GetAdjustedSize(double points)
		{
			// Returning the original text when the value is unchanged keeps the user's units and
			// formatting, with no rounding from a round trip.
			if(points == _points)
				return _original;

			if(_isExpression || _expression == null)
				return Format(points, RSizeUnit.Points);

			RSizeValue sizeValue = (RSizeValue)_expression;
			if(_isRelative)
			{
				ISizeScope relativeSizeScopeObject;
				if(TryGetSizeScope(out relativeSizeScopeObject))
				{
					double scopeSize = 0;
					switch(sizeValue.UnitType)
					{
						// Star sizes are measured against the scope width, so they are only
						// meaningful for columns.
						case RSizeUnit.Star:
						case RSizeUnit.PercentWidth:
							scopeSize = relativeSizeScopeObject.GetScopeWidth(this);
							break;
						case RSizeUnit.Percent:
							scopeSize = (_relativeTo == RelativeTo.Height) ? relativeSizeScopeObject.GetScopeHeight(this) : relativeSizeScopeObject.GetScopeWidth(this);
							break;
						case RSizeUnit.PercentHeight:
							scopeSize = relativeSizeScopeObject.GetScopeHeight(this);
							break;
						case RSizeUnit.PercentPage:
							scopeSize = (_relativeTo == RelativeTo.Height) ? relativeSizeScopeObject.GetPageHeight(this) : relativeSizeScopeObject.GetPageWidth(this);
							break;
						case RSizeUnit.PercentPageWidth:
							scopeSize = relativeSizeScopeObject.GetPageWidth(this);
							break;
						case RSizeUnit.PercentPageHeight:
							scopeSize = relativeSizeScopeObject.GetPageHeight(this);
							break;
					}
					double newMagnitude = 0;
					// A zero or negative scope leaves the magnitude at 0 rather than dividing by
					// zero. Percent units scale by 100, so 50pt in a 200pt scope gives 25%, while
					// the star magnitude gives 0.25*.
					if(scopeSize > 0)
					{
						if(sizeValue.UnitType == RSizeUnit.Star)
							newMagnitude = points / scopeSize;
						else
							newMagnitude = (points * 100) / scopeSize;
					}
					return Format(newMagnitude, sizeValue.UnitType);
				}
				return Format(points, RSizeUnit.Points);
			}
			// An absolute size keeps its original unit; the new point value is converted back into
			// it, e.g. 144pt with inches gives "2in" (144 / 72.27 ≈ 1.99 → "1.993in").
			return Format(points, RSizeUnit.Points, sizeValue.UnitType);
		}

		/// <summary>
		/// Convert this Size to a different unit type.
		/// </summary>
		/// <param name="convertOptions">Specifies the convert options to use to convert this Size.</param>
		/// <returns>True if this size was not a relative size and was changed to the target unit type.</returns>
		internal bool Convert(RSizeConvertOptions convertOptions)
		{
			if(!convertOptions.ConversionDimension.HasValue || _relativeTo == convertOptions.ConversionDimension.Value)
			{
				if(!IsExpression || convertOptions.ConvertExpressions)
				{
					if(!IsStarSize || convertOptions.ConvertStarSizes)
					{
						// The current point value is divided by the size of one target unit.
						// GetUnitSize also resolves relative targets, such as the points in 1% of
						// the scope.
						double unitSize = GetUnitSize(convertOptions.TargetUnit, this, RSizeUnit.Points, _relativeTo);
						String newUnits = Format((PointsDouble / unitSize), convertOptions.TargetUnit, convertOptions.UseHigherPrecision);
						// A failed Update is swallowed and false is returned, and Update leaves
						// the size unchanged on failure.
						try
						{
							Update(newUnits);
							return true;
						}
						catch(Exception) { }
					}
				}
			}
			return false;
		}

		internal void LogNegativeSizeErrors()
		{
			if(Log != null && _points < 0)
			{
				String message = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), _original);
				message += EngineResourceHelper.GetResourceString("RDLEngine_RSize_NegativeSizeError");
				Log.LogError(4, message);
			}
		}

		private void Initialise(String original)
		{
			_original = original;
			// note ToString should point to original
			if(RSizeParser.Instance.Parse(original, out _expression))
			{
				_isRelative = _expression.IsRelative();
				_isExpression = !(_expression is RSizeValue);
				_isStarSize = _expression.IsStarSize();
				_starSizeMagnitude = _expression.StarSizeMagnitude();
				if(!_isRelative)
				{
					// Literal values are not clamped here, so a negative size is kept and
					// registered with the owner report below for later logging.
					_points = _expression.Evaluate();
					if(_isExpression)
						_points = Math.Max(_points, 0);
				}
				else
				{
					// Relative sizes stay at 0 until LayoutFinalPass or Refresh supplies a scope.
					_points = 0;
				}
				if(Log != null)
				{
					List<String> errors = _expression.GetErrors();
					foreach(String error in errors)
					{
						Log.LogError(4, error);
					}
					// A star size outside a TableColumn is logged but still parsed as a star size.
					if(_isStarSize && !IsStarSizingAllowed())
					{
						String message = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), _original);
						message += EngineResourceHelper.GetResourceString("RDLEngine_RSize_StarSizeNotAllowedError");
						Log.LogError(4, message + EngineResourceHelper.GetResourceString("RDLEngine_RSize_LenghtAssumed"));
					}
					if(_points > _specificationMaximumSize)
						Log.LogError(4, String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_SizeError"), _original));
				}
			}
			else
			{
				if(Log != null)
				{
					String message = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), _original);
					Log.LogError(4, message + EngineResourceHelper.GetResourceString("RDLEngine_RSize_LenghtAssumed"));
				}
				// Unparseable text keeps _original as given but behaves as an absolute zero
				// length.
				_isRelative = false;
				_isExpression = false;
				_points = 0;
			}

			// register negative sizes with the owner report
			if(_points < 0)
				OwnerReport?.AddNegativeRSize(this);
		}

		/// <summary>
		/// Determines if star sizing for the RSize is allowed.
		/// </summary>
		/// <returns>True if the parent is an TableColumn.</returns>
		private bool IsStarSizingAllowed()
		{
			return Parent is TableColumn;
		}

		/// <summary>
		/// Converts the given size to WPF units
		/// </summary>
		/// <param name="inputSize">Value to convert</param>
		/// <param name="inputUnits">Units the size value is expressed in</param>
		/// <param name="wpfSize">The modified size</param>
		/// <returns>True if a conversion was possible (i.e. no relative units can be converted)</returns>
		public static bool TryConvertToWpfUnits(double inputSize, String inputUnits, out double wpfSize)
		{
			RSizeToken tokenUnits;
			RSizeUnit unitType;
			// The unit string must lex to a unit token. Relative units are rejected because they
			// have no fixed WPF equivalent, and in that case the output is NaN.
			if(RSizeLexer.Instance.TryGetNonWhitespaceToken(ref inputUnits, out tokenUnits) && IsUnitsToken(tokenUnits.TokenType, out unitType) && !IsRelativeUnit(unitType))
			{
				wpfSize = RSize.ConvertDouble(inputSize, unitType, RSizeUnit.WpfUnits);
				return true;
			}
			wpfSize = Double.NaN;
			return false;
		}

		/// <summary>
		/// Converts the given size from WPF units
		/// </summary>
		/// <param name="wpfSize">WPF size value to convert</param>
		/// <param name="outputUnits">Units to convert the size value to</param>
		/// <param name="outputSize">The modified size</param>
		/// <returns>True if a conversion was possible (i.e. no relative units can be converted)</returns>
		public static bool TryConvertFromWpfUnits(double wpfSize, String outputUnits, out double outputSize)
		{
			RSizeToken tokenUnits;
			RSizeUnit unitType;
			if(RSizeLexer.Instance.TryGetNonWhitespaceToken(ref outputUnits, out tokenUnits) && IsUnitsToken(tokenUnits.TokenType, out unitType) && !IsRelativeUnit(unitType))
			{
				outputSize = RSize.ConvertDouble(wpfSize, RSizeUnit.WpfUnits, unitType);
				return true;
			}
			outputSize = Double.NaN;
			return false;
		}

		/// <summary>
		/// Determines the unit type from a string.
		/// </summary>
		/// <param name="unitString">The string to be interpreted.</param>
		/// <returns>The unit type implied by the string.</returns>
		public static RSizeUnit GetUnitFromString(String unitString)
		{
			RSizeUnit unitType;
			// Unrecognised text falls back to points, so callers cannot tell a bad string from
			// "pt"; use TryGetUnitFromString for that.
			return TryGetUnitFromString(unitString, out unitType) ? unitType : RSizeUnit.Points;
		}

		/// <summary>
		/// Determines the unit type from a string.
		/// </summary>
		/// <param name="unitString">The string to be interpreted.</param>
		/// <returns>True if the unit string can be successfully parsed.</returns>
		public static bool TryGetUnitFromString(String unitString, out RSizeUnit unitType)
		{
			unitType = RSizeUnit.Points;
			RSizeToken tokenUnits;
			return RSizeLexer.Instance.TryGetNonWhitespaceToken(ref unitString, out tokenUnits) && IsUnitsToken(tokenUnits.TokenType, out unitType);
		}

		/// <summary>
		/// Determine if the given list of RSize's are all the same unit type.
		/// </summary>
		/// <param name="sizes">The list of sizes to evaluate.</param>
		/// <param name="relativeUnitSize">The relative unit size.</param>
		/// <returns>True if a common unit type was found.</returns>
		public static bool TryGetRelativeUnitSize(IList<RSize> sizes, out double relativeUnitSize)
		{
			relativeUnitSize = 0;
			if(sizes != null && sizes.Count > 0)
			{
				RSizeUnit unitType = RSizeUnit.Points;
				RelativeTo relativeToScope = RelativeTo.Height;
				ISizeScope scopeObject = null;
				bool initString = true;
				foreach(var size in sizes)
				{
					// make sure all are valid relative units
					if(!size.IsRelative || size.IsExpression || size.IsStarSize || !size.UnitType.HasValue)
						return false;

					ISizeScope sizeScopeObject;
					if(!size.TryGetSizeScope(out sizeScopeObject))
						return false;

					// The first size sets the unit, the dimension and the scope. Every later size
					// must share the same scope object, compared by reference, and the same
					// dimension, and must use an equivalent unit.
					if(initString)
					{
						unitType = size.UnitType.Value;
						relativeToScope = size.RelativeDimension;
						scopeObject = sizeScopeObject;
						initString = false;
						continue;
					}

					// make sure the choices are all the same
					if(relativeToScope == size.RelativeDimension && scopeObject == sizeScopeObject)
					{
						if(AreUnitsEquivalent(unitType, size.UnitType.Value, relativeToScope))
							continue;
					}
					// no common unit type found
					return false;
				}

				// The unit size is taken from the first size only; this is valid because all the
				// others were shown to match it.
				relativeUnitSize = GetUnitSize(unitType, sizes[0], RSizeUnit.Points, relativeToScope);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Test if tow RSizeUnit values are equivalent based on the relative dimension
		/// </summary>
		/// <param name="lhs">First unit type to compare</param>
		/// <param name="rhs">Second unit type to compare</param>
		/// <param name="relativeTo">The relative dimension to determine equivalence</param>
		/// <returns></returns>
		public static bool AreUnitsEquivalent(RSizeUnit lhs, RSizeUnit rhs, RelativeTo relativeTo)
		{
			// Percent is the same as PercentWidth when measuring width and as PercentHeight when
			// measuring height; the page variants follow the same rule. Any other pair of
			// different units is never equivalent.
			if(lhs == rhs)
				return true;

			// Derived and base units will be transposed based on the relative dimension
			switch(lhs)
			{
				case RSizeUnit.Percent:
					return relativeTo == RelativeTo.Width ? rhs == RSizeUnit.PercentWidth : rhs == RSizeUnit.PercentHeight;
				case RSizeUnit.PercentPage:
					return relativeTo == RelativeTo.Width ? rhs == RSizeUnit.PercentPageWidth : rhs == RSizeUnit.PercentPageHeight;
				case RSizeUnit.PercentWidth:
					if(relativeTo == RelativeTo.Width)
						return rhs == RSizeUnit.Percent;
					break;
				case RSizeUnit.PercentHeight:
					if(relativeTo == RelativeTo.Height)
						return rhs == RSizeUnit.Percent;
					break;
				case RSizeUnit.PercentPageWidth:
					if(relativeTo == RelativeTo.Width)
						return rhs == RSizeUnit.PercentPage;
					break;
				case RSizeUnit.PercentPageHeight:
					if(relativeTo == RelativeTo.Height)
						return rhs == RSizeUnit.PercentPage;
					break;
			}

			return false;
		}

		/// <summary>
		/// Interprets the Size string into unit types and magnitudes and returns a localized format of the size
		/// </summary>
		/// <param name="originalSize">original size string</param>
		/// <returns></returns>
		public static String ConvertSizeToLocalFormat(String originalSize)
		{
			RSizeExpression expression;
			if(!String.IsNullOrWhiteSpace(originalSize))
			{
				if(RSizeParser.Instance.Parse(originalSize, out expression))
					return expression.ToString(CultureInfo.CurrentCulture);
			}
			return originalSize;
		}

		/// <summary>
		/// Interprets the Size string into unit types and magnitudes and returns an invariant format of the size
		/// </summary>
		/// <param name="originalSize">original size string</param>
		/// <returns></returns>
		public static String ConvertSizeToInvariantFormat(String originalSize)
		{
			// The text is only rewritten when it contains a culture separator that differs from
			// the invariant one. Otherwise it is returned as is, so invariant input passes
			// through.
			String cultureFormat = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			String cultureGroups = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
			String invariantFormat = CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;
			String invariantGroups = CultureInfo.InvariantCulture.NumberFormat.NumberGroupSeparator;
			if(!String.IsNullOrWhiteSpace(originalSize))
			{
				if((cultureFormat != invariantFormat && originalSize.Contains(cultureFormat)) ||
					(cultureGroups != invariantGroups && originalSize.Contains(cultureGroups)))
				{
					String newFormat = null;
					// Cultures that swap the two separators, e.g. "1.234,5", are handled by
					// splitting on the decimal separator first. This stops the group replacement
					// from touching it, giving "1,234.5".
					if(cultureFormat == invariantGroups && cultureGroups == invariantFormat)
					{
						String[] parts = originalSize.Split(new string[] { cultureFormat }, StringSplitOptions.None);
						for(int i = 0; i < parts.Length; ++i)
						{
							parts[i] = parts[i].Replace(cultureGroups, invariantGroups);
						}
						newFormat = String.Join(invariantFormat, parts);
					}
					else if(cultureFormat == invariantGroups)
					{
						// this only works if the groups we are removing are only detected when they are followed by numbers as in a thousands separator:
						//		123,456.78 =>  123.456,78  ==> if we remove ".456" we get "123 6,78 which is not a valid number e.g. "123.56,78 is"
						newFormat = originalSize.Replace(cultureFormat, invariantFormat);
						newFormat = newFormat.Replace(cultureGroups, invariantGroups);
					}
					else
					{
						// this only works if the groups we are removing are only detected when they are followed by numbers as in a thousands separator:
						//		123,456.78 ==>  123.456,78  ==>  if we replace "." with ","we get "123,456,78" which is not a valid number 
						newFormat = originalSize.Replace(cultureGroups, invariantGroups);
						newFormat = newFormat.Replace(cultureFormat, invariantFormat);
					}
					return newFormat;
				}
			}
			return originalSize;
		}

		#region Size Delta Routines

		/// <summary>
		/// Converts the given size to a number and units.
		/// </summary>
		/// <param name="size">Size string to convert</param>
		/// <param name="sizeValue">The magnitude of the converted size</param>
		/// <param name="unit">The size units</param>
		/// <returns>True if the size could be converted</returns>
		public static bool DefineSizeValueAndUnit(String size, out double sizeValue, out String unit)
		{
			try
			{
				RSizeExpression expression;
				if(RSizeParser.Instance.Parse(size, out expression))
				{
					RSizeValue sizeVal = expression as RSizeValue;
					if(sizeVal != null)
					{
						sizeValue = sizeVal.Magnitude;
						unit = sizeVal.UnitString;
						return true;
					}
				}
			}
			catch(Exception) { }
			sizeValue = Double.NaN;
			unit = null;
			return false;
		}

		///<summary>
		/// Formats a size with a new magnitude and preserves the original size unit types.
		///</summary>
		public static String Format(double value, RSizeUnit outputUnits)
		{
			return Format(value, outputUnits, outputUnits, CultureInfo.InvariantCulture, false);
		}
		public static String Format(double value, RSizeUnit outputUnits, bool useHigherPrecision)
		{
			return Format(value, outputUnits, outputUnits, CultureInfo.InvariantCulture, useHigherPrecision);
		}
		public static String Format(double value, RSizeUnit outputUnits, CultureInfo culture)
		{
			return Format(value, outputUnits, outputUnits, culture, false);
		}
		public static String Format(double value, RSizeUnit outputUnits, CultureInfo culture, bool useHigherPrecision)
		{
			return Format(value, outputUnits, outputUnits, culture, useHigherPrecision);
		}

		///<summary>
		/// Formats a size with a new magnitude and new size unit types.
		///</summary>
		public static String Format(double value, RSizeUnit inputUnits, RSizeUnit outputUnits)
		{
			return Format(value, inputUnits, outputUnits, CultureInfo.InvariantCulture, false);
		}
		public static String Format(double value, RSizeUnit inputUnits, RSizeUnit outputUnits, bool useHigherPrecision)
		{
			return Format(value, inputUnits, outputUnits, CultureInfo.InvariantCulture, useHigherPrecision);
		}
		public static String Format(double value, RSizeUnit inputUnits, RSizeUnit outputUnits, CultureInfo culture)
		{
			return Format(value, inputUnits, outputUnits, culture, false);
		}

		///<summary>
		/// Formats a size with a new magnitude and new size unit types.
		///</summary>
		public static String Format(double value, RSizeUnit inputUnits, RSizeUnit outputUnits, CultureInfo culture, bool useHigherPrecision)
		{
			if(inputUnits != outputUnits)
				value = ConvertDouble(value, inputUnits, outputUnits);

			Dictionary<RSizeUnit, String> formatsByUnit = _formatsByUnit;
			if(useHigherPrecision)
				formatsByUnit = _precisionformatsByUnit;
			// Formatting looks up outputUnits in the dictionary. A unit absent from it, such as an
			// unsupported enum value, throws KeyNotFoundException.
			return String.Format(culture, formatsByUnit[outputUnits], value);
		}

		///<summary>
		/// Converts a length from one unit type to another.
		///<para/>The double returned by conversion is cast to an int then returned.
		///<para/>If the resulting conversion is negative, the sign is preserved.
		///<para/>If the resulting conversion is zero, then the sign of the incoming length is used.
		///</summary>
		public static int ConvertTruncate(double length, RSizeUnit inputUnit, RSizeUnit outputUnit)
		{
			return ConvertTruncate(length, inputUnit, outputUnit, DefaultZeroTolerance);
		}

		///<summary>
		/// Converts a length from one unit type to another.
		///<para/>The double returned by conversion is cast to an int then returned.
		///<para/>If the resulting conversion is negative, the sign is preserved.
		///<para/>If the resulting conversion is zero, then the sign of the incoming length is used.
		///</summary>
		public static int ConvertTruncate(double length, RSizeUnit inputUnit, RSizeUnit outputUnit, double zeroTolerance)
		{
			// Truncation rounds toward zero, so 0.9 pixels gives 0. The check below then turns a
			// small nonzero length into 1, so a visible item is never reported as zero pixels
			// wide.
			int sterm = (int)Math.Truncate(length * _conversionFactors[(int)inputUnit][(int)outputUnit]);
			if(sterm == 0 && !Tolerance.IsNearZero(length, zeroTolerance))
			{
				// A tiny negative length also gives 1 here, not -1.
				return 1;	// by default positive not negative since really only created from GetSize which has an base unit tolerance check
			}
			return sterm;
		}

		///<summary>
		/// Converts a length from one unit type to another.
		///</summary>
		///<returns>
		///The int returned is the rounded converted value.
		///</returns>
		public static int ConvertInt(double length, RSizeUnit inputUnit, RSizeUnit outputUnit)
		{
			return (int)Math.Round(length * _conversionFactors[(int)inputUnit][(int)outputUnit], 0);
		}

		///<summary>
		/// Converts a length from one unit type to another.
		///</summary>
		///<returns>The float returned is the converted value.</returns>
		public static float Convert(double length, RSizeUnit inputUnit, RSizeUnit outputUnit)
		{
			return (float)(length * _conversionFactors[(int)inputUnit][(int)outputUnit]);
		}

		/// <summary>
		/// Convert a length from one unit type to another
		/// </summary>
		public static double ConvertDouble(double length, RSizeUnit inputUnit, RSizeUnit outputUnit)
		{
			return (length * _conversionFactors[(int)inputUnit][(int)outputUnit]);
		}
		
		/// <summary>
		/// 	Retrieves size for percent units, watching the dimension used expression
		/// </summary>
		/// <param name = "unitType">size unit type</param>
		/// <param name = "reportLink">reportlink that defines the relative size scope</param>
		/// <param name = "outputUnit">unit type to report results in</param>
		/// <param name = "relativeTo">the desired relative unit size</param>
		public static double GetUnitSize(RSizeUnit unitType, ReportLink reportLink, RSizeUnit outputUnit, RelativeTo relativeTo)
		{
			// The unit size is found by evaluating the literal "1<unit>" against the link's scope,
			// e.g. "1%" in a 500pt-wide scope gives 5pt.
			return RSize.Evaluate((Report)null, Format(1, unitType), reportLink, outputUnit, relativeTo);
		}

		///<summary>
		/// Ignores report relationship, useful for calculating nonrelative sizes.
		///</summary>
		public static double Evaluate(String sizeText, RSizeUnit outputUnit)
		{
			RSizeExpression expression;
			if(!String.IsNullOrEmpty(sizeText))
			{
				if(RSizeParser.Instance.Parse(sizeText, out expression))
				{
					if(!expression.IsRelative())
					{
						double newSize = expression.Evaluate();
						if(expression.IsExpression())
							newSize = Math.Max(newSize, 0);
						return ConvertDouble(newSize, RSizeUnit.Points, outputUnit);
					}
				}
			}
			return 0;
		}

		public static double Evaluate(String sizeText, ReportLink reportLink, RSizeUnit outputUnit, RelativeTo relativeTo)
		{
			List<String> errors;
			return RSize.Evaluate(sizeText, reportLink, outputUnit, relativeTo, out errors);
		}

		/// <summary>
		/// Evaluation of run time expression values.
		/// </summary>
		/// <remarks>
		/// Calculates results in points
		/// </remarks>
		public static double Evaluate(Report report, Row row, Expression expression, RSizeUnit outputUnit, String errorResourceKey, String itemName)
		{
			if(expression != null)
			{
				String valueString = expression.EvaluateString(report, row);
				bool udfThrewException;
				// The udfThrewException flag is not consulted here; the dimension is used as
				// returned.
				RelativeTo relativeTo = expression.GetRelativeDimension(out udfThrewException);
				List<String> errors;
				double result = RSize.Evaluate(valueString, expression, outputUnit, relativeTo, out errors);
				if(report != null && report.Log != null && errors.Count > 0)
				{
					String error = String.Format(EngineResourceHelper.GetResourceString(errorResourceKey), itemName, String.Join(Environment.NewLine, errors));
					report.Log.LogError(4, error);
				}
				return result;
			}
			return 0;
		}

		public static double Evaluate(Report report, String sizeText, ReportLink reportLink, RSizeUnit outputUnit, RelativeTo relativeTo)
		{
			List<String> errors;
			double result = RSize.Evaluate(sizeText, reportLink, outputUnit, relativeTo, out errors);
			if(report != null && report.Log != null)
			{
				foreach(String error in errors)
				{
					report.Log.LogError(4, error);
				}
			}
			return result;
		}

		public static double Evaluate(String sizeText, ReportLink reportLink, RSizeUnit outputUnit, RelativeTo relativeTo, out List<String> errors)
		{
			errors = new List<String>();
			if(!String.IsNullOrEmpty(sizeText))
			{
				RSizeExpression expression;
				if(RSizeParser.Instance.Parse(sizeText, out expression))
				{
					expression.GetErrors(errors);
					double newSize = 0;
					if(!expression.IsRelative())
					{
						newSize = expression.Evaluate();
						if(expression.IsExpression())
							newSize = Math.Max(newSize, 0);
					}
					else
					{
						RSize rSize = null;
						bool isStarSize = false;
						double starSizeMagnitude = 0;
						// Star state on the RSize is swapped in temporarily so scope lookup and
						// evaluation see the expression's star settings, then restored below. It
						// is restored even when no scope is found.
						RSize asSize = reportLink as RSize;
						if(asSize != null)
						{
							rSize = asSize;
							isStarSize = rSize.IsStarSize;
							starSizeMagnitude = rSize.StarSizeMagnitude;
							rSize.IsStarSize = expression.IsStarSize();
							rSize.StarSizeMagnitude = expression.StarSizeMagnitude();
						}

						ISizeScope relativeSizeScopeObject;
						if(reportLink != null && reportLink.TryGetSizeScope(out relativeSizeScopeObject))
						{
							newSize = Math.Max(expression.EvaluateRelative(reportLink, relativeTo, relativeSizeScopeObject), 0);
						}
						else
						{
							// With no scope the result stays 0, and the error text says a length
							// was assumed.
							String error = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), sizeText);
							error += EngineResourceHelper.GetResourceString("RDLEngine_RSize_RelativeSizeError");
							error += EngineResourceHelper.GetResourceString("RDLEngine_RSize_LenghtAssumed");
							errors.Add(error);
						}
						if(rSize != null)
						{
							rSize.IsStarSize = isStarSize;
							rSize.StarSizeMagnitude = starSizeMagnitude;
						}
					}
					return ConvertDouble(newSize, RSizeUnit.Points, outputUnit);
				}
				else
				{
					String message = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), sizeText);
					message += EngineResourceHelper.GetResourceString("RDLEngine_RSize_LenghtAssumed");
					errors.Add(message);
				}
			}
			return 0;
		}

		/// <summary>
		/// Evaluate an absolute size expression to the desired output units.
		/// </summary>
		/// <param name="sizeText">The size text expression to evaluate.</param>
		/// <param name="outputUnit">The desired output units.</param>
		/// <param name="outputSize">The modified size</param>
		/// <returns>True if the size text could be evaluated as an absolute size otherwise false.</returns>
		public static bool TryEvaluate(String sizeText, RSizeUnit outputUnit, out double outputSize)
		{
			outputSize = 0;
			RSizeExpression expression;
			if(!String.IsNullOrEmpty(sizeText))
			{
				if(RSizeParser.Instance.Parse(sizeText, out expression))
				{
					if(!expression.IsRelative())
					{
						outputSize = expression.Evaluate();
						if(expression.IsExpression())
							outputSize = Math.Max(outputSize, 0);
						outputSize = ConvertDouble(outputSize, RSizeUnit.Points, outputUnit);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Evaluate a relative size expression using a relative scope to the desired output units.
		/// </summary>
		/// <param name="sizeText">The size text expression to evaluate.</param>
		/// <param name="reportLink">The report link used to identify the relative scoping object.</param>
		/// <param name="outputUnit">The desired output units.</param>
		/// <param name="relativeTo">The relative dimension of the scoping object.</param>
		/// <param name="outputSize">The size of the evaluation.</param>
		/// <param name="error">The error message if any was generated.</param>
		/// <returns>True if the size text can be evaluated otherwise false.</returns>
		public static bool TryEvaluate(String sizeText, ReportLink reportLink, RSizeUnit outputUnit, RelativeTo relativeTo, out double outputSize, out String error)
		{
			outputSize = Double.NaN;
			error = null;
			RSizeExpression expression;
			if(!String.IsNullOrEmpty(sizeText) && RSizeParser.Instance.Parse(sizeText, out expression))
			{
				List<String> errors = expression.GetErrors();
				if(errors.Count > 0)
				{
					error = String.Join(Environment.NewLine, errors);
					return false;
				}

				if(expression.IsStarSize())
				{
					// Star sizes are accepted only when evaluated through an RSize whose parent is
					// a TableColumn, matching IsStarSizingAllowed.
					if(!(reportLink is RSize) || !(reportLink.Parent is TableColumn))
					{
						error = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), sizeText);
						error += EngineResourceHelper.GetResourceString("RDLEngine_RSize_StarSizeNotAllowedError");
						return false;
					}
				}

				if(!expression.IsRelative())
				{
					outputSize = expression.Evaluate();
					if(expression.IsExpression())
						outputSize = Math.Max(outputSize, 0);
					outputSize = ConvertDouble(outputSize, RSizeUnit.Points, outputUnit);
					return true;
				}

				RSize rSize = null;
				bool isStarSize = false;
				double starSizeMagnitude = 0;
				RSize asSize = reportLink as RSize;
				if(asSize != null)
				{
					rSize = asSize;
					isStarSize = rSize.IsStarSize;
					starSizeMagnitude = rSize.StarSizeMagnitude;
					rSize.IsStarSize = expression.IsStarSize();
					rSize.StarSizeMagnitude = expression.StarSizeMagnitude();
				}

				ISizeScope relativeSizeScopeObject;

				if(reportLink != null && reportLink.TryGetSizeScope(out relativeSizeScopeObject))
				{
					outputSize = Math.Max(expression.EvaluateRelative(reportLink, relativeTo, relativeSizeScopeObject), 0);
				}
				else
				{
					error = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), sizeText);
					error += EngineResourceHelper.GetResourceString("RDLEngine_RSize_RelativeSizeError");
				}
				if(rSize != null)
				{
					rSize.IsStarSize = isStarSize;
					rSize.StarSizeMagnitude = starSizeMagnitude;
				}
				// This conversion runs after a failed scope lookup as well, so the output is NaN
				// together with the error.
				outputSize = ConvertDouble(outputSize, RSizeUnit.Points, outputUnit);
				return String.IsNullOrEmpty(error);
			}
			error = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), sizeText);
			return false;
		}

		/// <summary>
		/// Evaluates the size type of the given size.
		/// </summary>
		/// <param name="sizeText">Size to evaluate</param>
		/// <param name="isRelative">Gets a flag indicating if the size is relative.</param>
		/// <param name="isExpression">Gets a flag indicating if the size is an expression.</param>
		/// <param name="value">Gets the size magnitude for non expressions</param>
		/// <param name="unitType">Gets the size unit type for non expressions</param>
		/// <returns>True if the size could be evaluated and properties parsed</returns>
		public static bool TryGetSizeProperties(String sizeText, out bool isRelative, out bool isExpression, out double value, out RSizeUnit? unitType)
		{
			isRelative = false;
			isExpression = false;
			value = 0;
			unitType = null;

			if(!String.IsNullOrWhiteSpace(sizeText))
			{
				RSizeExpression expression;
				if(RSizeParser.Instance.Parse(sizeText, out expression))
				{
					isRelative = expression.IsRelative();
					isExpression = expression.IsExpression();
					if(!isExpression)
					{
						RSizeValue sizeValue = (RSizeValue)expression;
						value = sizeValue.Magnitude;
						unitType = sizeValue.UnitType;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Changes a size value by a delta, optionally using min and max values.
		/// </summary>
		/// <remarks>
		/// If the min and max values are NaN, then no min and max limit is used
		/// during value changes.
		/// </remarks>
		/// <param name="sizeValue">The size to change.</param>
		/// <param name="delta">The value by which to change the size.</param>
		/// <param name="minValue">The lowest value to change the size to.</param>
		/// <param name="maxValue">The highest value to change the size to.</param>
		/// <param name="newSize">Returns the new size value.</param>
		public static bool TryChangeSizeValue(String sizeValue, double delta, double minValue, double maxValue, out String newSize)
		{
			newSize = null;
			bool isRelative;
			bool isExpression;
			double value;
			RSizeUnit? unitType;
			if(!TryGetSizeProperties(sizeValue, out isRelative, out isExpression, out value, out unitType))
			{
				// Text that cannot be parsed is replaced by the delta alone in points, clamped to
				// at least 0 and then to the given range.
				delta = Math.Max(0, delta);
				if(!Double.IsNaN(minValue) && delta < minValue)
					delta = minValue;
				else if(!Double.IsNaN(maxValue) && delta > maxValue)
					delta = maxValue;
				newSize = Format(delta, RSizeUnit.Points, CultureInfo.CurrentCulture);
				return true;
			}

			if(isExpression)
				return false;

			if(isRelative)
			{
				// Relative sizes get the delta added in their own unit, not in points, and ignore
				// min and max; they are only kept from going negative.
				value += delta;
				if(value < 0)
					value = 0;
				newSize = Format(value, unitType.Value, CultureInfo.CurrentCulture);
			}
			else
			{
				double points = ConvertDouble(value, unitType.Value, RSizeUnit.Points);
				points += delta;
				if(!Double.IsNaN(minValue) && points < minValue)
					points = minValue;
				else if(!Double.IsNaN(maxValue) && points > maxValue)
					points = maxValue;
				else if(points == 0 && delta == 0)
				{
					newSize = sizeValue;
					return true;
				}
				newSize = Format(points, RSizeUnit.Points, unitType.Value, CultureInfo.CurrentCulture);
			}
			return true;
		}

		/// <summary>
		/// Coerces a size value between min and max value.
		/// </summary>
		/// <remarks>
		/// If the min and max values are NaN, then no min and max limit is used.
		/// </remarks>
		/// <param name="sizeValue">The size to change.</param>
		/// <param name="minValue">The lowest value to change the size to.</param>
		/// <param name="maxValue">The highest value to change the size to.</param>
		/// <param name="newSize">Returns the new size value.</param>
		public static bool CoerceSizeValue(String sizeValue, double minValue, double maxValue, out String newSize)
		{
			newSize = null;
			bool isRelative;
			bool isExpression;
			double value;
			RSizeUnit? unitType;
			if(TryGetSizeProperties(sizeValue, out isRelative, out isExpression, out value, out unitType)
				&& !isExpression && !isRelative)
			{
				double oldPoints = ConvertDouble(value, unitType.Value, RSizeUnit.Points);
				double points = oldPoints;
				if(!Double.IsNaN(minValue) && points < minValue)
					points = minValue;
				else if(!Double.IsNaN(maxValue) && points > maxValue)
					points = maxValue;
				// Sizes already within range return false and a null newSize, so callers should
				// only apply the result when true is returned.
				if(oldPoints != points)
				{
					newSize = Format(points, RSizeUnit.Points, unitType.Value, CultureInfo.CurrentCulture);
					return true;
				}
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Determines if the value can be parsed as a valid size.
		/// As a side effect will also sets the error message.
		/// </summary>
		/// <param name="value">the value of the size</param>
		/// <param name="errorMessage">the size error message</param>
		/// <returns></returns>
		public static bool IsValidSize(String value, out String errorMessage)
		{
			return IsValidSize(value, true, true, out errorMessage);
		}

		/// <summary>
		/// Determines if the value can be parsed as a valid absolute size.
		/// As a side effect will also sets the error message.
		/// </summary>
		/// <param name="value">the value of the size</param>
		/// <param name="errorMessage">the size error message</param>
		/// <returns></returns>
		public static bool IsValidAbsoluteSize(String value, out String errorMessage)
		{
			return IsValidSize(value, false, false, out errorMessage);
		}

		/// <summary>
		/// Validates the value parses to a RSize and sets the errorMessage.
		/// </summary>
		/// <param name="value">The size to parse</param>
		/// <param name="allowStarSizes">If true, allow star sizes</param>
		/// <param name="allowRelative">If true, allow relative sizes</param>
		/// <param name="errorMessage">The error message.</param>
		/// <returns>True if the size was valid.</returns>
		private static bool IsValidSize(String value, bool allowStarSizes, bool allowRelative, out String errorMessage)
		{
			errorMessage = String.Empty;
			if(!String.IsNullOrWhiteSpace(value))
			{
				// Input in the current culture, e.g. "2,5cm" under a comma-decimal culture, is
				// normalised before parsing. The error message still quotes the user's original
				// text.
				String invariantStyleFormat = ConvertSizeToInvariantFormat(value);
				RSizeExpression expression;
				if(RSizeParser.Instance.Parse(invariantStyleFormat, out expression))
				{
					List<String> errors = expression.GetDesignTimeErrors();
					if(errors.Count > 0)
					{
						errorMessage = String.Join(Environment.NewLine, errors);
					}
					else if(!allowStarSizes && expression.IsStarSize())
					{
						errorMessage = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), value);
						errorMessage += EngineResourceHelper.GetResourceString("RDLEngine_RSize_StarSizeNotAllowedError");
					}
					else if(!allowRelative && expression.IsRelative())
					{
						errorMessage = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), value);
						errorMessage += EngineResourceHelper.GetResourceString("RDLEngine_RSize_RelativeSizeError");
					}
					return String.IsNullOrEmpty(errorMessage);
				}
				else
					errorMessage = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), value);
			}
			return false;
		}

		internal static bool IsUnitsToken(RSizeTokenType tokenType, out RSizeUnit unitType)
		{
			// Token types map to units by identical enum member names, so renaming either enum
			// breaks unit recognition.
			if(Enum.TryParse<RSizeUnit>(tokenType.ToString(), out unitType))
			{
				return true;
			}
			unitType = RSizeUnit.Points;
			return false;
		}

		internal static bool IsRelativeUnit(RSizeUnit unitType)
		{
			// This relies on enum order: all relative units lie between Star and PercentPageHeight
			// inclusive.
			return (unitType >= RSizeUnit.Star && unitType <= RSizeUnit.PercentPageHeight);
		}

		internal static bool IsSupportedUnit(RSizeUnit unitType)
		{
			// This also relies on enum order. The supported units are the absolute units
			// Centimetres through Picas plus the percent units; Twips, Pixels, WpfUnits and Star
			// fall outside these ranges.
			return (unitType >= RSizeUnit.Centimetres && unitType <= RSizeUnit.Picas) ||
				(unitType >= RSizeUnit.Percent && unitType <= RSizeUnit.PercentPageHeight);
		}

		#region Array Expressions
		/// <summary>
		/// Gets the sum of two expressions
		/// </summary>
		/// <param name="lhs">Expression 1</param>
		/// <param name="rhs">Expression 2</param>
		/// <returns>lhs + rhs</returns>
		internal static RSizeExpression GetSumOf(RSizeExpression lhs, RSizeExpression rhs)
		{
			// If one operand is null the other is cloned, so the result never shares an instance
			// with either input. Null is returned only when both are null.
			if(lhs != null && rhs !=  null)
			{
				return RSizeArithmeticExpression.GetSumOf(lhs, rhs);
			}
			else if(lhs != null)
			{
				return lhs.Clone();
			}
			else if(rhs != null)
			{
				return rhs.Clone();
			}
			return null;
		}

		/// <summary>
		/// Gets an expression with a given number of WPF units offset
		/// </summary>
		/// <param name="expression">Expression</param>
		/// <param name="wpfUnits">WPF units offset</param>
		/// <returns>expression + wpfUnits. WPF Units</returns>
		internal static RSizeExpression GetSumOf(RSizeExpression expression, double wpfUnits)
		{
			RSizeExpression sizeOffset = null;
			bool isNegative = wpfUnits < 0;
			if(wpfUnits != 0)
			{
				// The offset is parsed as a positive point literal and its sign is applied through
				// subtraction, so the parser never has to handle a negative literal.
				String magnitudePoints = Format(Math.Abs(wpfUnits), RSizeUnit.WpfUnits, RSizeUnit.Points);
				RSizeParser.Instance.Parse(magnitudePoints, out sizeOffset);
			}
			if(isNegative)
				return RSize.GetSubtractionOf(expression, sizeOffset);
			return RSize.GetSumOf(expression, sizeOffset);
		}

		/// <summary>
		/// Gets the subtraction of two expressions
		/// </summary>
		/// <param name="lhs">Expression 1</param>
		/// <param name="rhs">Expression 2</param>
		/// <returns>lhs - rhs</returns>
		internal static RSizeExpression GetSubtractionOf(RSizeExpression lhs, RSizeExpression rhs)
		{
			if(lhs != null && rhs != null)
			{
				return RSizeArithmeticExpression.GetSubtractionOf(lhs, rhs);
			}
			else if(lhs != null)
			{
				return lhs.Clone();
			}
			else if(rhs != null)
			{
				RSizeExpression zeroSize;
				RSizeParser.Instance.Parse(_emptyOriginal, out zeroSize);
				// A missing left operand is treated as zero, so the result is 0 - rhs rather than
				// rhs itself.
				return RSizeArithmeticExpression.GetSubtractionOf(zeroSize, rhs);
			}
			return null;
		}
		#endregion

		private static int GetEnumMaxValue(Type enumType)
		{
			int retval = int.MinValue;
			// The loop always walks RSizeUnit and ignores enumType.
			foreach(int val in Enum.GetValues(typeof(RSizeUnit)))
			{
				retval = Math.Max(retval, val);
			}
			return retval;
		}
	}
}
