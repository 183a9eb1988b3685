using System;
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// This class _should_ provide a centralized location for storing application tolerances.
    /// </summary>
    public static class Tolerance
    {
        private static float _angle;
        /// <summary>
        /// The last floating digit
        /// </summary>
        public const float LastFloatingDigit = 0.0000001f;
        /// <summary>
        /// The num floating digits
        /// </summary>
        public const int NumFloatingDigits = 7;

        /// <summary>
        /// Indicates whether [is metric].
        /// </summary>
        public static bool IsMetric;

        /// <summary>
        /// Gets or sets the distance.
        /// </summary>
        /// <value>The distance.</value>
        public static float Distance;

        /// <summary>
        /// Gets or sets the small distance.
        /// </summary>
        /// <value>The small distance.</value>
        public static float SmallDistance;

        /// <summary>
        /// Initializes static members of the <see cref="Tolerance"/> class.
        /// </summary>
        static Tolerance()
        {
            // Defaults to English internal units until a caller picks others; this also sets the
            // global units in UnitsAPI.
            InitializeUnits(InternalUnits.Imperial);
        }

        /// <summary>
        /// Initializes the unitss.
        /// </summary>
        /// <param name="internalUnits">The internal units.</param>
        public static void InitializeUnits(InternalUnits internalUnits)
        {
            // Sets the internal units for the whole UnitsAPI instance, not only for this class.
            UnitsAPI.Instance.SetInternalUnits(internalUnits);

            // Read back from UnitsAPI after setting, so IsMetric matches what UnitsAPI actually
            // holds.
            IsMetric = UnitsAPI.Instance.InternalUnits.Value == InternalUnits.Metric;

            // Distance
            Distance = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.03125f, LengthMeasurementUnit.Inch); // 1/32" or 0.8mm slightly larger than 1/64" or 0.4mm

            // small distance
            SmallDistance = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.049f, LengthMeasurementUnit.Meter);

            // common tolerances
            InitializeCommonTolerances();
        }

        /// <summary>
        /// Initializes the units.
        /// </summary>
        /// <param name="internalUnits">The internal units.</param>
        /// <param name="internalLengthUnit">Length of the internal.</param>
        public static void InitializeUnits(InternalUnits internalUnits, LengthMeasurementUnit internalLengthUnit)
        {
            // This overload takes the target length unit directly instead of relying on UnitsAPI's
            // internal one.
            UnitsAPI.Instance.SetInternalUnits(internalUnits);

            IsMetric = UnitsAPI.Instance.InternalUnits.Value == InternalUnits.Metric;

            Distance = UnitsAPI.Convert<LengthMeasurementUnit, float>(0.03125f, LengthMeasurementUnit.Inch, internalLengthUnit); // 1/32" or 0.8mm slightly larger than  1/64" or 0.4mm
            SmallDistance = UnitsAPI.Convert<LengthMeasurementUnit, float>(0.049f, LengthMeasurementUnit.Meter, internalLengthUnit);

            // common tolerances
            InitializeCommonTolerances();
        }

        /// <summary>
        /// Initializes the units.
        /// </summary>
        /// <param name="designUnits">The design units.</param>
        public static void InitializeUnits(DesignUnits designUnits)
        {
            // This overload leaves the UnitsAPI internal units untouched and converts only to the
            // design's length unit.
            IsMetric = designUnits == DesignUnits.Metric;

            // Distance
            float distance = 0.03125f; // in Inch

            // Must use the design length unit not the length unit stored within the actual design.
            var designLengthUnit = designUnits == DesignUnits.Metric
                ? LengthMeasurementUnit.Meter
                : LengthMeasurementUnit.Inch;

            Distance = UnitsAPI.Convert<LengthMeasurementUnit, float>(distance, LengthMeasurementUnit.Inch, designLengthUnit);

            // SmallDistance
            const float smallDistance = 0.049f;

            SmallDistance = UnitsAPI.Convert<LengthMeasurementUnit, float>(smallDistance, LengthMeasurementUnit.Meter, designLengthUnit);

            // common tolerances
            InitializeCommonTolerances();
        }

        /// <summary>
        /// Angle tolerance is 0.049 degrees converted to the internal angle unit; every
        /// InitializeUnits overload refreshes it.
        /// </summary>
        private static void InitializeCommonTolerances()
        {
            _angle = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(0.049f, AngleMeasurementUnit.Degree);
        }

        /// <summary>
        /// Gets or sets angle.
        /// </summary>
        /// <value>The angle.</value>
        public static float Angle
        {
            get
            {
                return _angle;
            }
        }

        /// <summary>
        /// Gets or sets the slope.
        /// </summary>
        /// <value>The slope.</value>
        public static float Slope
        {
            get
            {
                return 0.001f;
            }
        }

        /// <summary>
        /// Gets tol3 d.
        /// </summary>
        /// <value>The tol3 d.</value>
        public static float Tol3D
        {
            get
            {
                return 0.001f;
            }
        }
        /// <summary>
        /// Rounds half away from zero in decimal, avoiding binary float error at the midpoint; e.g.
        /// 2.345 with 2 decimals gives 234.5 + 0.5 = 235, then 2.35.
        /// </summary>
        public static decimal Rounding(double numberToRound, int numberOfDecimals)
        {
            // The cast throws OverflowException for NaN, infinities or values outside the decimal
            // range.
            decimal numberToRoundNew = (decimal)numberToRound;

            for (int ctr = 1; ctr <= numberOfDecimals; ++ctr)
            {
                numberToRoundNew *= new decimal(10);
            }

            if (numberToRoundNew < 0)
            {
                numberToRoundNew = numberToRoundNew - new decimal(0.5);
            }
            else
            {
                numberToRoundNew = numberToRoundNew + new decimal(0.5);
            }

            // Truncation after the half offset finishes the rounding.
            numberToRoundNew = decimal.Truncate(numberToRoundNew);

            for (int ctr = 1; ctr <= numberOfDecimals; ++ctr)
            {
                numberToRoundNew /= new decimal(10);
            }

            return numberToRoundNew;
        }

        /// <summary>
        /// Rounds the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="decimals">The decimals.</param>
        /// <returns>The round.</returns>
        public static double Round(double value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="decimals">The decimals.</param>
        /// <returns>The round.</returns>
        public static float Round(float value, int decimals)
        {
            return (float)Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The round.</returns>
        public static float Round(float value)
        {
            // Values within 1e-7 of zero become exactly 0, so tiny float noise does not survive as
            // a signed residue.
            if (NumericComparisonHelper.IsZero(value, LastFloatingDigit))
            {
                value = 0.0f;
            }
            else
            {
                value = Round(value, NumFloatingDigits);
            }
            return value;
        }

        /// <summary>
        /// Rounds to fraction.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fraction">The fraction.</param>
        /// <returns>The round to fraction.</returns>
        public static float RoundToFraction(float value, float fraction)
        {
            float rtnValue = 0;
            // Rounding the magnitude and restoring the sign keeps the result symmetric; e.g. -0.3
            // to 0.25 gives -0.25.
            float sign = Math.Sign(value);

            value = Math.Abs(value);
            // A zero or negative fraction gives 0 rather than dividing by it.
            if (fraction > 0)
            {
                rtnValue = ((float)Math.Floor(value / fraction + 0.5f) * fraction) * sign;
            }

            return rtnValue;
        }
    }
}
