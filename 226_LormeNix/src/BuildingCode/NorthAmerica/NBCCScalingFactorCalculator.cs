/*
 * Holds the inputs shared by NBCC scaling-factor calculators and the pitch and area thresholds
 * that subclasses compare against. The constructor stores all seven inputs in private fields
 * exposed through protected properties, so subclasses read their settings from the base class
 * instead of receiving them on each call. Angle thresholds are converted from degrees to the
 * program's internal angle unit when each instance is created, while area thresholds are plain
 * numbers in square meters. Subclasses supply CalcMinFactor, and two static helpers offer linear
 * interpolation and conversion from square feet to square meters.
 */
using LormeNix.Engineering.BuildingCode;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public abstract class NBCCScalingFactorCalculator
	{
		private LoadingStandardType _loadingStandard;

		private NBCCZoneType _zoneType;

		private float _pitch;

		private bool _isOverhangPresent;

		private WindZoneRoofType _roofType;

		private float _meanRoofHeight;

		private float _valueOfB;

		/// <summary>
		/// These are converted to internal units so subclasses can compare them directly with
		/// Pitch, as CalcMinFactor does.
		/// </summary>
		private readonly float zeroDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(0f, AngleMeasurementUnit.Degree);

		private readonly float threeDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(3f, AngleMeasurementUnit.Degree);

		private readonly float sevenDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(7f, AngleMeasurementUnit.Degree);

		private readonly float tenDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(10f, AngleMeasurementUnit.Degree);

		private readonly float twentyDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(20f, AngleMeasurementUnit.Degree);

		private readonly float twentySevenDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(27f, AngleMeasurementUnit.Degree);

		private readonly float thirtyDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(30f, AngleMeasurementUnit.Degree);

		private readonly float fortyFiveDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(45f, AngleMeasurementUnit.Degree);

		/// <summary>
		/// Area thresholds have no unit conversion; they are in square meters, the unit that
		/// ConvertEffectiveAreaToSquareMeter produces.
		/// </summary>
		private readonly float zeroPointFiveSqMeters = 0.5f;

		private readonly float zeroPointSevenSqMeters = 0.7f;

		private readonly float oneSqMeters = 1f;

		private readonly float onePointTwoFiveSqMeters = 1.25f;

		private readonly float onePointFiveSqMeters = 1.5f;

		private readonly float twoSqMeters = 2f;

		private readonly float twoPointTwoFiveSqMeters = 2.25f;

		private readonly float sevenSqMeters = 7f;

		private readonly float eightSqMeters = 8f;

		private readonly float nineSqMeters = 9f;

		private readonly float tenSqMeters = 10f;

		private readonly float elevenSqMeters = 11f;

		private readonly float fiftySqMeters = 50f;

		protected LoadingStandardType LoadingStandard
		{
			get
			{
				return _loadingStandard;
			}
			set
			{
				_loadingStandard = value;
			}
		}

		protected NBCCZoneType nbccZoneType
		{
			get
			{
				return _zoneType;
			}
			set
			{
				_zoneType = value;
			}
		}

		protected float Pitch
		{
			get
			{
				return _pitch;
			}
			set
			{
				_pitch = value;
			}
		}

		protected bool IsOverhangPresent
		{
			get
			{
				return _isOverhangPresent;
			}
			set
			{
				_isOverhangPresent = value;
			}
		}

		protected WindZoneRoofType RoofType
		{
			get
			{
				return _roofType;
			}
			set
			{
				_roofType = value;
			}
		}

		protected float MeanRoofHeight
		{
			get
			{
				return _meanRoofHeight;
			}
			set
			{
				_meanRoofHeight = value;
			}
		}

		protected float ValueOfB
		{
			get
			{
				return _valueOfB;
			}
			set
			{
				_valueOfB = value;
			}
		}

		protected float ZeroDegrees => zeroDegrees;

		protected float ThreeDegrees => threeDegrees;

		protected float SevenDegrees => sevenDegrees;

		protected float TenDegrees => tenDegrees;

		protected float TwentyDegrees => twentyDegrees;

		protected float TwentySevenDegrees => twentySevenDegrees;

		protected float ThirtyDegrees => thirtyDegrees;

		protected float FortyFiveDegrees => fortyFiveDegrees;

		protected float ZeroPointFiveSqMeters => zeroPointFiveSqMeters;

		protected float ZeroPointSevenSqMeters => zeroPointSevenSqMeters;

		protected float OneSqMeters => oneSqMeters;

		protected float OnePointTwoFiveSqMeters => onePointTwoFiveSqMeters;

		protected float OnePointFiveSqMeters => onePointFiveSqMeters;

		protected float TwoSqMeters => twoSqMeters;

		protected float TwoPointTwoFiveSqMeters => twoPointTwoFiveSqMeters;

		protected float SevenSqMeters => sevenSqMeters;

		protected float EightSqMeters => eightSqMeters;

		protected float NineSqMeters => nineSqMeters;

		protected float TenSqMeters => tenSqMeters;

		protected float ElevenSqMeters => elevenSqMeters;

		protected float FiftySqMeters => fiftySqMeters;

		/// <summary>
		/// Tolerance.Angle is converted from degrees like the angle thresholds. Because this is a
		/// computed property, the conversion runs on every read, and the result passes through
		/// float before being returned as double.
		/// </summary>
		internal static double TolAngleRads => UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(Tolerance.Angle, AngleMeasurementUnit.Degree);

		public NBCCScalingFactorCalculator(LoadingStandardType loadingStandard, NBCCZoneType zoneType, float pitch, bool isOverhangPresent, WindZoneRoofType roofType, float meanRoofHeight, float valueOfB)
		{
			_loadingStandard = loadingStandard;
			_zoneType = zoneType;
			_pitch = pitch;
			_isOverhangPresent = isOverhangPresent;
			_roofType = roofType;
			_meanRoofHeight = meanRoofHeight;
			_valueOfB = valueOfB;
		}

		/// <summary>
		/// Evaluates the line through the segment's two endpoints at pointX, and extrapolates when
		/// pointX lies outside them. For endpoints (0, 0) and (10, -2), a pointX of 5 gives y = -1.
		/// Endpoints with equal X give a float slope that is infinite or NaN, and no exception is
		/// thrown.
		/// </summary>
		public static Point2D PerformLinearInterpolation(LineSeg2D segment, float pointX)
		{
			float y = segment[0].Y + (pointX - segment[0].X) * ((segment[1].Y - segment[0].Y) / (segment[1].X - segment[0].X));
			return new Point2D(pointX, y);
		}

		/// <summary>
		/// Treats the input as square feet and returns square meters, the unit of the area
		/// thresholds above.
		/// </summary>
		protected static float ConvertEffectiveAreaToSquareMeter(float effectiveArea)
		{
			return UnitsAPI.Convert<AreaMeasurementUnit, float>(effectiveArea, AreaMeasurementUnit.SquareFoot, AreaMeasurementUnit.MeterSquare);
		}

		/// <summary>
		/// Subclasses return the factor for the stored settings and the given area.
		/// </summary>
		public abstract float CalcMinFactor(float effectiveArea);
	}
}
