/*
 * Abstract base for calculators that turn a roof zone's geometry and code settings into wind
 * scaling factors. The constructor stores the building inputs once: loading standard, zone and
 * subzone, pitch, overhang flag, roof type, mean roof height and B value. Subclasses read those
 * inputs, plus fixed angle, length and area thresholds, through protected properties. Each
 * subclass must implement the maximum and minimum factor for an effective area. The other factor
 * methods return 0 unless a subclass overrides them, and a static helper interpolates along a line
 * segment.
 */
using System;
using System.Text;
using LormeNix.Defaults;
using LormeNix.Engineering.AssemblyPartition;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Units;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Base class for wind scaling factors
    /// </summary>
    public abstract class ASCEScalingFactorCalculator
    {
        #region Private Fields
        /// <summary>
        /// Each instance converts these angle thresholds from degrees to the library's internal
        /// angle unit when it is created, so they only compare correctly with angles already in
        /// that internal unit.
        /// </summary>
        readonly float sevenDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(7.0f, AngleMeasurementUnit.Degree);
        readonly float tenDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(10.0f, AngleMeasurementUnit.Degree);
        readonly float twentyDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(20.0f, AngleMeasurementUnit.Degree);
        readonly float twentySevenDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(27.0f, AngleMeasurementUnit.Degree);
        readonly float fortyFiveDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(45.0f, AngleMeasurementUnit.Degree);
        /// <summary>
        /// The sixty-foot height threshold is converted to the internal length unit, so it must be
        /// compared with heights in that same unit.
        /// </summary>
        readonly float sixtyfeet = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(60.0f, LengthMeasurementUnit.Foot);
        /// <summary>
        /// The area thresholds are plain numbers with no unit conversion, unlike the angles and the
        /// length above, so they only line up with areas already expressed in square feet.
        /// </summary>
        readonly float twentysqft = 20;
        readonly float twosqft = 2;
        readonly float foursqft = 4;
        readonly float fivesqft = 5;
        readonly float fiftysqft = 50;
        readonly float tensqft = 10;
        readonly float hundredsqft = 100;
        readonly float hundredfiftysqft = 150;
        readonly float twohundredsqft = 200;
        readonly float twohundredfiftysqft = 250;
        readonly float threehundredsqft = 300;
        readonly float fivehundredsqft = 500;
        readonly float onethousandsqft = 1000;
    

        private Engineering.BuildingCode.LoadingStandardType _loadingStandard;
        private ZoneType _zoneType;
        private ZoneSubType _zoneSubType;
        private float _pitch;
        private bool _isOverhangPresent;
        private WindZoneRoofType _roofType;
        private float _meanRoofHeight;
        private float _valueOfB;
        #endregion

        #region Default Values
        /// <summary>
        /// This treats Tolerance.Angle as a degree value, converts it to the internal angle unit on
        /// every read and widens the float result to double.
        /// </summary>
        internal static double TolAngleRads
        {
            get { return (UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(Tolerance.Angle, AngleMeasurementUnit.Degree)); }
        }
        #endregion //Default Values
        #region Protected Variables

        /// <summary>
        /// These protected setters let a subclass change an input after construction, and every
        /// later factor calculation then sees the new value.
        /// </summary>
        protected Engineering.BuildingCode.LoadingStandardType LoadingStandard
        {
            get { return _loadingStandard; }
            set { _loadingStandard = value; }
        }
        protected ZoneType ZoneType
        {
            get { return _zoneType; }
            set { _zoneType = value; }
        }
        protected ZoneSubType ZoneSubType
        {
            get { return _zoneSubType; }
            set { _zoneSubType = value; }
        }
        protected float Pitch
        {
            get { return _pitch; }
            set { _pitch = value; }
        }
        protected bool IsOverhangPresent
        {
            get { return _isOverhangPresent; }
            set { _isOverhangPresent = value; }
        }
        protected WindZoneRoofType RoofType
        {
            get { return _roofType; }
            set { _roofType = value; }
        }
        protected float MeanRoofHeight
        {
            get { return _meanRoofHeight; }
            set { _meanRoofHeight = value; }
        }
        protected float ValueOfB
        {
            get { return _valueOfB; }
            set { _valueOfB = value; }
        }

        protected float SevenDegrees
        {
            get { return sevenDegrees; }
        }

        protected float TenDegrees
        {
            get { return tenDegrees; }
        }

        protected float TwentyDegrees
        {
            get { return twentyDegrees; }
        }
        protected float TwentySevenDegrees
        {
            get { return twentySevenDegrees; }
        }
        protected float FortyFiveDegrees
        {
            get { return fortyFiveDegrees; }
        }
        protected float SixtyFeet
        {
            get { return sixtyfeet; }
        }
        protected float Twentysqft
        {
            get { return twentysqft; }
        }
        protected float Twosqft
        {
            get { return twosqft; }
        }
        protected float Foursqft
        {
            get { return foursqft; }
        }
        protected float Fivesqft
        {
            get { return fivesqft; }
        }
        protected float Fiftysqft
        {
            get { return fiftysqft; }
        }
        protected float Tensqft
        {
            get { return tensqft; }
        }
        protected float Hundredsqft
        {
            get { return hundredsqft; }
        }
        protected float HundredFiftysqft
        {
            get { return hundredfiftysqft; }
        }
        protected float TwoHundredsqft
        {
            get { return twohundredsqft; }
        }
        protected float TwoHundredFiftysqft
        {
            get { return twohundredfiftysqft; }
        }
        protected float ThreeHundredsqft
        {
            get { return threehundredsqft; }
        }
        protected float Fivehundredsqft
        {
            get { return fivehundredsqft; }
        }
        protected float Onethousandsqft
        {
            get { return onethousandsqft; }
        }
        #endregion //Protected Variables

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ASCEScalingFactorCalculator(Engineering.BuildingCode.LoadingStandardType loadingStandard, ZoneType zoneType, ZoneSubType zoneSubType, float pitch, bool isOverhangPresent, WindZoneRoofType roofType, float meanRoofHeight, float valueOfB)
        {
            // Each argument is stored exactly as passed, with no range checks or unit conversion,
            // so the caller must supply pitch and mean roof height in the units the subclass
            // compares against.
            _loadingStandard = loadingStandard;
            _zoneType = zoneType;
            _zoneSubType = zoneSubType;
            _pitch = pitch;
            _isOverhangPresent = isOverhangPresent;
            _roofType = roofType;
            _meanRoofHeight = meanRoofHeight;
            _valueOfB = valueOfB;
        }
        #endregion //Constructor

        #region Public Methods
        /// <summary>
        /// This evaluates the straight line through the segment's two endpoints at pointX, with no
        /// clamping, so an X outside the segment extrapolates. For example, with the segment (10,
        /// 1.0)–(100, 0.8) and x = 55, the result is y = 1.0 + 45 × (−0.2 / 90) = 0.9. If both
        /// endpoints share the same X, the float division gives infinity or NaN instead of
        /// throwing.
        /// </summary>
        public static Point2D PerformLinearInterpolation(LineSeg2D segment, float pointX)
        {
            float pointY = segment[0].Y + (pointX - segment[0].X) * ((segment[1].Y - segment[0].Y) / (segment[1].X - segment[0].X));
            Point2D interpolatedPoint = new Point2D(pointX, pointY);
            return interpolatedPoint;
        }
        #endregion //Public Methods

        #region Protected Methods

        protected static float ConvertEffectiveAreaToSquareFeet(float effectiveArea)
        {
            float effectiveAreaInUnits = UnitsAPI.Convert<AreaMeasurementUnit, float>(effectiveArea, AreaMeasurementUnit.SquareFoot, AreaMeasurementUnit.SquareFoot);
            return effectiveAreaInUnits;
        }
        #endregion //Protected Methods

        #region Virtual and Abstract Methods
        /// <summary>
        /// Each subclass must supply the largest factor for its zone at the given effective area,
        /// typically by comparing the area with the square-foot thresholds and interpolating
        /// between them.
        /// </summary>
        public abstract float CalcMaxFactor(float effectiveArea);

        /// <summary>
        /// This is the counterpart of CalcMaxFactor and returns the smallest factor for the same
        /// effective area.
        /// </summary>
        public abstract float CalcMinFactor(float effectiveArea);

        /// <summary>
        /// Like the other virtual methods below, this returns 0 unless a subclass overrides it, so
        /// a caller cannot tell an unsupported factor from one that really is zero.
        /// </summary>
        public virtual float CalcGCpit(EnclosureClassification windOpenCondition, bool positive)
        {
            return 0;
        }

        public virtual float CalcKvtCC(bool positive)
        {
            return 0;
        }

        public virtual float CalcKvtMWFRS(bool positive)
        {
            return 0;
        }

        /// <summary>
        /// The base version ignores the importance factor and returns 0.
        /// </summary>
        public virtual float CalcKdtCC(ImportanceFactor importanceFactor)
        {
            return 0;
        }

        public virtual float CalcKdtMWFRS()
        {
            return 0;
        }
        #endregion //Virtual and Abstract Methods
    }
}
