using System;
using LormeNix.Foundation.Units;

namespace LormeNix.Geometry.Utilities
{
	/// <summary>
	/// The 3D Tetra project is non-unit system specific.  This means that it
	/// will work with Metres as it's unit of measure or Inches it doesn't
	/// really care.  But we do need a constant to do things like
	/// compare two measurements are the same.  A floating point is next to
	/// impossible to determine if it is exactly the same, so normally some
	/// tolerance is used as a relativity.  This static class provides the 
	/// Tolerance that the Tetra 3D Project uses.
	/// </summary>
	public static class Tolerance
	{
		/// <summary>
		/// These are float casts of Math.PI, so they differ slightly from the double values.
		/// Compare them with a tolerance, never with ==.
		/// </summary>
		public const float PI_2 = (float)Math.PI / 2.0f;
		public const float PI_4 = (float)Math.PI / 4.0f;
		public const float PI3_2 = 3.0f * (float)Math.PI / 2.0f;
		public const float PI = (float)Math.PI;
		public const float PI2 = (float)Math.PI * 2.0f;

		/// <summary>
		/// The last floating point digit used to round the number.
		/// </summary>
		public const float LastFloatingDigit = 0.0000001f;

		/// <summary>
		/// The amount of decimal places used while rounding the number.
		/// </summary>
		public const int NumFloatingDigits = 7;

		/// <summary>
		/// The converters are fetched when the type initialises, so UnitsAPI.Instance must be
		/// usable before any member of Tolerance is first touched.
		/// </summary>
		private static UnitConverter<LengthMeasurementUnit, double> _lengthConverterDouble = UnitsAPI.Instance.GetConverter<LengthMeasurementUnit, double>();
		private static UnitConverter<LengthMeasurementUnit, float> _lengthConverterFloat = UnitsAPI.Instance.GetConverter<LengthMeasurementUnit, float>();
		private static UnitConverter<AreaMeasurementUnit, double> _areaConverter = UnitsAPI.Instance.GetConverter<AreaMeasurementUnit, double>();

		// State fields that will motify the Tolerance.
		private static double _comparisonTolerance;
		/// <summary>
		/// This must stay equal to the square of _comparisonTolerance. SetTolerance recomputes it,
		/// and ResetDefaults sets 1e-8, which is 0.0001 squared.
		/// </summary>
		private static double _comparisonToleranceSquared;
		private static double _normalisedTolerance;
		private static float _largeAngle;
		private static float _angle;
		private static float _smallAngle;
		private static float _extraSmallAngle;
		/// <summary>
		/// Null means no override has been set, and the getter falls back to the millimetre-based
		/// default. ResetDefaults puts them back to null.
		/// </summary>
		private static float? _extraLargeDistance;
		private static float? _largeDistance;
		private static float? _distance;
		private static float? _smallDistance;
		private static float? _extraSmallDistance;

		/// <summary>
		/// Each conversion runs once, on first read, and then keeps its value. A later change to
		/// the internal unit system does not update these values or the default distances.
		/// </summary>
		private static Lazy<float> _onemm = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(1f, LengthMeasurementUnit.Millimeter));
		private static Lazy<float> _point5mm = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(0.5f, LengthMeasurementUnit.Millimeter));
		private static Lazy<float> _point02mm = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(0.02f, LengthMeasurementUnit.Millimeter));
		private static Lazy<float> _hundredthInch = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(0.01f, LengthMeasurementUnit.Inch));
		private static Lazy<float> _sixteenthInch = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(0.0625f, LengthMeasurementUnit.Inch));
		private static Lazy<float> _inch = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(1f, LengthMeasurementUnit.Inch));
		private static Lazy<float> _foot = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(1f, LengthMeasurementUnit.Foot));

		/// <summary>
		/// This holds the number of internal units in one metre. For example, it is 1 under metric
		/// internal units.
		/// </summary>
		private static Lazy<double> _convertFromMeterFactor = new Lazy<double>(() => _lengthConverterDouble.ConvertToInternal(1, LengthMeasurementUnit.Meter));
		private static Lazy<float> _defaultExtraLargeDistance = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(1f, LengthMeasurementUnit.Millimeter));
		private static Lazy<float> _defaultLargeDistance = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(0.1f, LengthMeasurementUnit.Millimeter));
		private static Lazy<float> _defaultDistance = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(0.01f, LengthMeasurementUnit.Millimeter));
		private static Lazy<float> _defaultSmallDistance = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(0.001f, LengthMeasurementUnit.Millimeter));
		private static Lazy<float> _defaultExtraSmallDistance = new Lazy<float>(() => _lengthConverterFloat.ConvertToInternal(0.0001f, LengthMeasurementUnit.Millimeter));

		public static float Onemm
		{
			get { return _onemm.Value; }
		}

		public static float Point5mm
		{
			get
			{
				return _point5mm.Value;
			}
		}

		public static float Point02mm
		{
			get
			{
				return _point02mm.Value;
			}
		}

		public static float HundredthInch
		{
			get
			{
				return _hundredthInch.Value;
			}
		}

		public static float SixteenthInch
		{
			get
			{
				return _sixteenthInch.Value;
			}
		}

		public static float Inch
		{
			get
			{
				return _inch.Value;
			}
		}

		public static float Foot
		{
			get
			{
				return _foot.Value;
			}
		}

		public static bool IsMetric
		{
			get { return UnitsAPI.Instance.InternalUnits.Value == InternalUnits.Metric; }
		}

		/// <summary>
		/// The comparison tolerance in metres that is used when trying to determine if a value is near zero.  This
		/// is required because floating point calculations are non-exact.
		/// </summary>
		public static double ComparisonTolerance => _comparisonTolerance;

		public static double NormalisedTolerance => _normalisedTolerance;

		public static double ConvertFromMetreFactor
		{
			get
			{
				return _convertFromMeterFactor.Value;
			}
		}

		/// <summary>
		/// The angle tolerance to be used when comparing large angles between lines, etc...
		/// </summary>
		public static float LargeAngle
		{
			get
			{
				return _largeAngle;
			}
			set
			{
				_largeAngle = value;
			}
		}

		/// <summary>
		/// The angle tolerance to be used when comparing angles between lines, etc...
		/// </summary>
		public static float Angle
		{
			get
			{
				return _angle;
			}
			set
			{
				_angle = value;
			}
		}

		/// <summary>
		/// The angle tolerance to be used when comparing small angles between lines, etc...
		/// </summary>
		public static float SmallAngle
		{
			get
			{
				return _smallAngle;
			}
			set
			{
				_smallAngle = value;
			}
		}

		/// <summary>
		/// The angle tolerance to be used when comparing extra small angles between lines, etc...
		/// </summary>
		public static float ExtraSmallAngle
		{
			get
			{
				return _extraSmallAngle;
			}
			set
			{
				_extraSmallAngle = value;
			}
		}

		/// <summary>
		/// The difference between two distances that will be considered distance 
		/// </summary>
		public static float ExtraLargeDistance
		{
			// Set values are used as they are and are not converted from any unit, so callers must
			// pass internal units.
			get { return _extraLargeDistance ?? _defaultExtraLargeDistance.Value; }
			set { _extraLargeDistance = value; }
		}

		/// <summary>
		/// The difference between two distances that will be considered equal
		/// </summary>
		public static float LargeDistance
		{
			get { return _largeDistance ?? _defaultLargeDistance.Value; }
			set { _largeDistance = value; }
		}

		/// <summary>
		/// The distance that is to be used when comparing distances between two points, lines, etc...
		/// </summary>
		public static float Distance
		{
			get
			{
				return (_distance ?? _defaultDistance.Value);
			}
			set
			{
				_distance = value;
			}
		}

		/// <summary>
		/// The small distance that is to be used when comparing small distances between two points, lines, etc...
		/// </summary>
		public static float SmallDistance
		{
			get
			{
				return (_smallDistance ?? _defaultSmallDistance.Value);
			}
			set
			{
				_smallDistance = value;
			}
		}

		/// <summary>
		/// The extra small distance that is to be used when comparing extra distances between two points, lines, etc...
		/// </summary>
		public static float ExtraSmallDistance
		{
			get
			{
				return (_extraSmallDistance ?? _defaultExtraSmallDistance.Value);
			}
			set
			{
				_extraSmallDistance = value;
			}
		}
		#region "Constructor"

		static Tolerance()
		{
			ResetDefaults();
		}

		/// <summary>
		/// This also runs from the static constructor. It restores the angle and comparison
		/// tolerances and clears the distance overrides, but it leaves the cached Lazy values
		/// alone.
		/// </summary>
		public static void ResetDefaults()
		{
			// The squared and normalised values are set directly here and are not derived from
			// this value, so change all three together.
			_comparisonTolerance = 0.0001;
			_comparisonToleranceSquared = 0.00000001;
			_normalisedTolerance = 0.000000001;
			_largeAngle = 0.01f;
			_angle = 0.001f;
			_smallAngle = 0.0001f;
			_extraSmallAngle = 0.00001f;
			_extraLargeDistance = null;
			_largeDistance = null;
			_distance = null;
			_smallDistance = null;
			_extraSmallDistance = null;
		}
		#endregion

		#region Additional Unit Converter Methods

		/// <summary>
		/// Converts a value in meters to the internal unit system.
		/// </summary>
		/// <param name="distance"></param>
		public static double ConvertFromMetres(double distance)
		{
			return _lengthConverterDouble.ConvertToInternal(distance, LengthMeasurementUnit.Meter);
		}

		/// <summary>
		/// Converts a value in the internal unit system to meters.
		/// </summary>
		/// <param name="distance"></param>
		public static double ConvertToMetres(double distance)
		{
			return _lengthConverterDouble.ConvertToExternal(distance, LengthMeasurementUnit.Meter);
		}

		/// <summary>
		/// Converts a value in the internal unit system to meters squared.
		/// </summary>
		/// <param name="area"></param>
		/// <returns></returns>
		public static double ConvertToMetresSquared(double area)
		{
			return _areaConverter.ConvertToExternal(area, AreaMeasurementUnit.MeterSquare);
		}

		/// <summary>
		/// Converts a value in the internal unit system to inches.
		/// </summary>
		/// <param name="distance"></param>
		public static double ConvertToInches(double distance)
		{
			return _lengthConverterDouble.ConvertToExternal(distance, LengthMeasurementUnit.Inch);
		}

		/// <summary>
		/// Converts a value in the internal unit system to millimeters.
		/// </summary>
		/// <param name="distance"></param>
		public static double ConvertToMilliMetres(double distance)
		{
			return _lengthConverterDouble.ConvertToExternal(distance, LengthMeasurementUnit.Millimeter);
		}

		/// <summary>
		/// Converts a value in inches to the internal unit system.
		/// </summary>
		/// <param name="distance"></param>
		public static double ConvertFromInches(double distance)
		{
			return _lengthConverterDouble.ConvertToInternal(distance, LengthMeasurementUnit.Inch);
		}

		/// <summary>
		/// Converts a value in millimeters to the internal unit system.
		/// </summary>
		/// <param name="distance"></param>
		public static double ConvertFromMilliMetres(double distance)
		{
			return _lengthConverterDouble.ConvertToInternal(distance, LengthMeasurementUnit.Millimeter);
		}

		/// <summary>
		/// Converts a value in radians to degrees.
		/// </summary>
		/// <param name="Angle"></param>
		/// <returns></returns>
		public static float RadiansToDegrees(float Angle)
		{
			// Angle is widened to double for the division by Math.PI, and the result is then
			// narrowed back to float.
			return (float)(Angle * 180.0f / Math.PI);
		}

		/// <summary>
		/// Converts a value in degrees to radians.
		/// </summary>
		/// <param name="Angle"></param>
		/// <returns></returns>
		public static float DegreesToRadians(float Angle)
		{
			return (float)(Angle * Math.PI / 180.0);
		}
		#endregion

		/// <summary>
		/// Checks to see if two distances are identical.
		/// </summary>
		/// <param name="distanceOne"></param>
		/// <param name="distanceTwo"></param>
		public static int Compare(double distanceOne, double distanceTwo)
		{
			return Compare(distanceOne, distanceTwo, _comparisonTolerance);
		}

		/// <summary>
		/// Checks to see if two distances are identical.
		/// </summary>
		/// <param name="distanceOne"></param>
		/// <param name="distanceTwo"></param>
		public static int Compare(double distanceOne, double distanceTwo, double comparisonTolerance)
		{
			// The tolerance is inclusive here: a difference exactly equal to the tolerance counts
			// as equal. CompareDouble uses a strict < instead.
			if (IsNearZero(distanceOne - distanceTwo, comparisonTolerance))
			{
				return 0;
			}
			else if (distanceOne > distanceTwo)
			{
				return 1;
			}
			return -1;
		}

		/// <summary>
		/// Compares two values.
		/// </summary>
		/// <param name="valueOne">First considered value.</param>
		/// <param name="valueTwo">Seconded considered value.</param>
		/// <returns>
		///		returns: -1 if valueOne is less than valueTwo
		///					0 if valueOne is equal to valueTwo
		///					1 if valueOne is greater than valueTwo
		/// </returns>
		public static int CompareDouble(double valueOne, double valueTwo)
		{
			// double.Epsilon is the smallest positive double. With the strict < below, 0 comes
			// back only when the two values are exactly equal.
			return CompareDouble(valueOne, valueTwo, double.Epsilon);
		}

		/// <summary>
		/// Compares two values, given a comparison tolerance.
		/// </summary>
		/// <param name="valueOne">First considered value</param>
		/// <param name="valueTwo">Second considered value</param>
		/// <param name="comparisonTolerance">A tolerance for the comparison</param>
		/// <returns>
		///		returns: -1 if valueOne is less than valueTwo
		///					0 if valueOne is equal to valueTwo
		///					1 if valueOne is greater than valueTwo
		/// </returns>
		public static int CompareDouble(double valueOne, double valueTwo, double comparisonTolerance)
		{
			var result = Math.Abs(valueOne - valueTwo);
			// NaN in either value makes this false and valueOne > valueTwo false, so the method
			// returns -1.
			if (result < comparisonTolerance)
			{
				return 0;
			}
			else if (valueOne > valueTwo)
			{
				return 1;
			}

			return -1;
		}

		/// <summary>
		/// Checks to see if two distances are near equal.
		/// </summary>
		/// <param name="distance1"></param>
		/// <param name="distance2"></param>
		public static bool IsNearEqual(double distance1, double distance2)
		{
			return Compare(distance1, distance2) == 0;
		}

		/// <summary>
		/// Checks to see if two distances are near equal.
		/// </summary>
		/// <param name="distance1"></param>
		/// <param name="distance2"></param>
		public static bool IsNearEqual(double distance1, double distance2, double comparisonTolerance)
		{
			return Compare(distance1, distance2, comparisonTolerance) == 0;
		}

		/// <summary>
		/// Checks to see if a distance is near zero.
		/// </summary>
		/// <param name="distance"></param>
		public static bool IsNearZero(double distance)
		{
			// Math.Abs(NaN) <= tolerance is false, so NaN is never near zero.
			return Math.Abs(distance) <= _comparisonTolerance;
		}

		/// <summary>
		/// Checks to see if a distance is near zero.
		/// </summary>
		/// <param name="distance"></param>
		public static bool IsNearZero(double distance, double comparisonTolerance)
		{
			return Math.Abs(distance) <= comparisonTolerance;
		}

		/// <summary>
		/// Checks to see if a squared distance is near zero.
		/// </summary>
		/// <param name="distance"></param>
		public static bool IsNearZeroSquared(double distance)
		{
			// Squared lengths are compared against the squared tolerance, so callers can skip a
			// square root. This test uses a strict <.
			return Math.Abs(distance) < _comparisonToleranceSquared;
		}

		/// <summary>
		/// Checks to see if a normal is near zero.
		/// </summary>
		/// <param name="normal"></param>
		public static bool IsNormalNearZero(double normal)
		{
			return Math.Abs(normal) < _normalisedTolerance;
		}

		/// <summary>
		/// Checks to see if a normal component is valid.  Meaning,
		/// the value is between (-ish) 0-1.
		/// </summary>
		/// <param name="v"></param>
		public static bool IsValidNormal(double v)
		{
			// The range allows a small overshoot at both ends. With the default 1e-9 it accepts
			// -1e-9 to 1.000000001.
			return -_normalisedTolerance <= v && v <= 1 + _normalisedTolerance;
		}

		/// <summary>
		/// This is true only when toCheck exceeds checkAgainst by at least the tolerance. Values
		/// inside the tolerance band are not greater.
		/// </summary>
		// Comparisons at the distance tolerance (part 202's roof truss compares profile positions so).
		public static bool IsLessThan(double distance1, double distance2)
		{
			return Compare(distance1, distance2) < 0;
		}

		public static bool IsGreaterThan(double distance1, double distance2)
		{
			return Compare(distance1, distance2) > 0;
		}

		public static bool IsGreaterThanOrEqual(double distance1, double distance2)
		{
			return Compare(distance1, distance2) >= 0;
		}

		public static bool IsGreaterThan(this float toCheck, float checkAgainst, float tolerance)
		{
			return (toCheck - checkAgainst) >= tolerance;
		}

		public static bool IsGreaterThan(this double toCheck, double checkAgainst, double tolerance)
		{
			return (toCheck - checkAgainst) >= tolerance;
		}

		public static bool IsGreaterThanOrEqual(this float toCheck, float checkAgainst, float tolerance)
		{
			// Values up to the tolerance below checkAgainst still count as greater or equal.
			return (toCheck - checkAgainst) >= -tolerance;
		}

		public static bool IsGreaterThanOrEqual(this double toCheck, double checkAgainst, double tolerance)
		{
			return (toCheck - checkAgainst) >= -tolerance;
		}

		public static bool IsLessThan(this float toCheck, float checkAgainst, float tolerance)
		{
			// This is true only when toCheck is below checkAgainst by at least the tolerance.
			return (toCheck - checkAgainst) <= -tolerance;
		}

		public static bool IsLessThan(this double toCheck, double checkAgainst, double tolerance)
		{
			return (toCheck - checkAgainst) <= -tolerance;
		}

		public static bool IsLessThanOrEqual(this float toCheck, float checkAgainst, float tolerance)
		{
			return (toCheck - checkAgainst) <= tolerance;
		}

		public static bool IsLessThanOrEqual(this double toCheck, double checkAgainst, double tolerance)
		{
			return (toCheck - checkAgainst) <= tolerance;
		}

		/// <summary>
		/// Sets the internal tolerance that is used to determine if a value is near zero, where zero is expressed in metres (treated as zero).
		/// </summary>
		/// <param name="comparisonTolerance">The value to set as the comparison tolerance.</param>
		public static void SetTolerance(double comparisonTolerance)
		{
			// Zero or negative values are rejected, because every near-zero test would then fail
			// for nonzero input.
			if (comparisonTolerance <= 0.0)
				throw new ArgumentOutOfRangeException(nameof(comparisonTolerance), comparisonTolerance, Resource.ComparisonToleranceTooSmall);

			_comparisonTolerance = comparisonTolerance;
			// This value is used as an early check for zero-ness for performance reasons while calculating extreme points.
			_comparisonToleranceSquared = _comparisonTolerance * _comparisonTolerance;
			// This value is used when we check that any normalised vectors have actually been normalised. For example,
			// we may know that a value is near zero if it is < .0001m but when normalised we need to allow a broader tolerance.
			_normalisedTolerance = _comparisonTolerance / 100000;
		}

		/// <summary>
		/// Rounds a double precision floating point number to a significant number of decimals,
		/// with the result expressed as a decimal.
		/// </summary>
		/// <param name="numberToRound">Decimal being rounded.</param>
		/// <param name="numberOfDecimals">Number of significant decimal places in the result.</param>
		/// <returns>A decimal expression of the number rounded up or down to the specified significant figure at which to round.</returns>
		public static Decimal Rounding(double numberToRound, int numberOfDecimals)
		{
			if (numberOfDecimals < 0)
				throw new ArgumentOutOfRangeException("numberOfDecimals", Resource.DecimalPlacesTooSmall);

			// The cast to decimal throws OverflowException for NaN, infinity, or values outside
			// the decimal range.
			decimal tempValue = (decimal)numberToRound;
			for (int counter = 1; counter <= numberOfDecimals; counter++)
			{
				tempValue *= new decimal(10);
			}
			if (tempValue < decimal.Zero)
			{
				// new decimal(5,0,0,false,1) is 0.5. Subtracting it for negatives, then
				// truncating, rounds halves away from zero. For example, 2.345 with 2 decimals
				// becomes 234.5, then 235.0, then 235, then 2.35.
				tempValue -= new decimal(5, 0, 0, false, 1);
			}
			else
			{
				tempValue += new decimal(5, 0, 0, false, 1);
			}
			// Truncate drops the fractional part, rounding toward zero.
			tempValue = decimal.Truncate(tempValue);
			for (int counter = 1; counter <= numberOfDecimals; counter++)
			{
				tempValue /= new decimal(10);
			}
			return tempValue;
		}

		/// <summary>
		/// Rounds a value according to the specified number of decimals.
		/// </summary>
		/// <param name="value">The value to round.</param>
		/// <param name="decimals">The number of decimals to round the value to.</param>
		/// <returns>The result of rounding the specified value.</returns>
		public static double Round(double value, int decimals)
		{
			// AwayFromZero sends 2.5 to 3, where the default banker's rounding would give 2.
			return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Rounds a value according to the specified number of decimals.
		/// </summary>
		/// <param name="value">The value to round.</param>
		/// <param name="decimals">The number of decimals to round the value to.</param>
		/// <returns>The result of rounding the specified value.</returns>
		public static float Round(float value, int decimals)
		{
			// The float is widened to double first, so binary error from the widening can move a
			// value that looks like a midpoint.
			return (float)Math.Round(value, decimals, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Round a given float with last floating point digit.
		/// </summary>
		/// <param name="value">Float value to round.</param>
		/// <returns>Round float value.</returns>
		public static float Round(float value)
		{
			// Values within 1e-7 of zero become exactly 0, which also turns small negatives into 0
			// rather than -0.
			if (IsNearZero((double)value, (double)LastFloatingDigit))
			{
				value = 0;
			}
			else
			{
				value = Round(value, NumFloatingDigits);
			}

			return value;
		}

		/// <summary>
		/// Round a value to certain fraction.
		/// </summary>
		/// <param name="value">value that has to be rounded to fraction.</param>
		/// <param name="fraction">fraction of the value to return as rounded value.</param>
		/// <returns>Returns rounded value.</returns>
		public static float RoundToFraction(float value, float fraction)
		{
			float newValue = 0.0f;

			// Get sign of value
			float sign = Math.Sign(value);

			// Get the absolute value to avoid sign calculation.
			value = Math.Abs(value);

			// Perform rounding of the value.
			if (fraction > 0)
			{
				// Example: 7.3 with a fraction of 0.5 gives 14.6 + 0.5 = 15.1, floored to 15,
				// times 0.5 gives 7.5. Negatives round symmetrically, so -7.3 gives -7.5. A
				// fraction of zero or less leaves the result at 0.
				newValue = ((float)Math.Floor((value / fraction + 0.5f)) * (fraction)) * sign;
			}

			return newValue;
		}
	}
}
