/*
 * Sets up the Units class's starting values. Tolerances and reference sizes, given in inches,
 * pounds or degrees, are converted once into internal units through the class's own ToInternal
 * methods. A static array of unit converters is built. The unit set and format options for display
 * and printing are recorded. The display setter pushes a rebuilt unit scheme to application
 * settings only on the first call or when the units or options change, while the printer setter
 * just stores its arguments.
 */
using LormeNix.Persistence.Utilities;
using LormeNix.Utilities;
using LormeNix.Utilities.Messages;
using LormeNix.Utilities.Reporting;
using LormeNix.Utilities.Reporting.Fonts;
using Daldaren.Interfaces;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Daldaren.Shared
{
	public partial class Units : IPersist, ISerializable
	{
		#region Tolerancing and Epsilons

        /// <summary>
        /// Each tolerance is written in a familiar unit and converted here, so later comparisons
        /// work on internal values whatever units are shown to the user.
        /// </summary>
        private void InitializeTolerances()
        {      
            tolDensity = DensityToInternal(0.05f, DensityUnits.lb_ft3);

            // 0.03125 in divided by 12 in per foot gives 1/32 inch in feet (about 0.0026 ft), then
            // converted to internal length.
            tolDist = DistanceToInternal(0.03125f/12.0f, LengthUnits.Feet);
            // Doubles the internal distance value directly, with no area conversion, so tolArea
            // follows the internal length unit and not an area unit.
            tolArea = 2.0f * tolDist;

            tolAngle = AngleToInternal(0.1f, AngleUnits.Degrees);
            // The radian form is converted back out of the internal value, so both fields describe
            // the same 0.1 degree.
            tolAngleRadians = InternalToAngle(tolAngle, AngleUnits.Radians);

            tolAngleOneHundreth = AngleToInternal(0.01f, AngleUnits.Degrees);
            tolAngleOneHundrethRadians = InternalToAngle(tolAngleOneHundreth, AngleUnits.Radians);

            // Slope tolerance goes through SlopeToInternal, not AngleToInternal, even though it is
            // also given as 0.1 degree.
            tolSlope = SlopeToInternal(0.1f, AngleUnits.Degrees);

            // Reference angles are converted once so callers can compare against internal values
            // without converting each time.
            tolThreeHundredSixtyDegreesToInternal = AngleToInternal(360.0f, AngleUnits.Degrees);
            tolTwoHundredSeventyDegreesToInternal = AngleToInternal(270.0f, AngleUnits.Degrees);
            tolOneHundredEightyDegreesToInternal = AngleToInternal(180.0f, AngleUnits.Degrees);
            tolNinetyDegreesToInternal = AngleToInternal(90.0f, AngleUnits.Degrees);
            tolZeroDegreesToInternal = AngleToInternal(0.0f, AngleUnits.Degrees);

            tolConcentratedLoad = ConcentratedLoadToInternal(0.05f, ForceUnits.lb);
            tolForcePerUnitLength = ForcePerUnitLengthToInternal(0.05f, ForcePerUnitLengthUnits.lb_ft);
            tolMoment = MomentToInternal(0.01f, MomentUnits.lbft);
            // 0.001 in^4, a separate unit family from the length tolerances.
            tolMomentOfInertia = MomentOfInertiaToInternal(0.001f, MomentOfInertiaUnits.in4);
            tolModulusOfElasticity = ElasticityModulusToInternal(10000.0f, PressureUnits.lb_ft2);
            toleranceAreaLoad = AreaLoadToInternal(0.01f, PressureUnits.lb_ft2);
            toleranceFrequency = FrequencyToInteral(0.01f, Units.FrequencyUnits.Hz);
            toleranceTime = TimeToInternal(0.01f, Units.TimeUnits.s);

            // Fixed lengths from 1/64 in (0.015625) up to 120 in. The last five (7.25 to 11.875
            // in) come after 120 in, so the list is not in ascending order.
            tolSixtyFourthInchToInternal = DistanceToInternal(0.015625f, LengthUnits.Inches);
            tolSixteenthInchToInternal = DistanceToInternal(0.0625f, LengthUnits.Inches);
            tolEighthInchToInternal = DistanceToInternal(0.125f, LengthUnits.Inches);
            tolQuarterInchToInternal = DistanceToInternal(0.25f, LengthUnits.Inches);
            tolHalfInchToInternal = DistanceToInternal(0.5f, LengthUnits.Inches);
            tolFiveEighthInchToInternal = DistanceToInternal(0.625f, LengthUnits.Inches);
            tolInchToInternal = DistanceToInternal(1.000f, LengthUnits.Inches);
            tolInchQuarterInchToInternal = DistanceToInternal(1.25f, LengthUnits.Inches);
            tolInchHalfInchToInternal = DistanceToInternal(1.50f, LengthUnits.Inches);
            tolTwoInchToInternal = DistanceToInternal(2.000f, LengthUnits.Inches);
            tolTwoHalfInchToInternal = DistanceToInternal(2.5f, LengthUnits.Inches);
            tolThreeInchToInternal = DistanceToInternal(3.0f, LengthUnits.Inches);
            tolThreeHalfInchToInternal = DistanceToInternal(3.5f, LengthUnits.Inches);
            tolFourInchToInternal = DistanceToInternal(4.0f, LengthUnits.Inches);
            tolFiveInchToInternal = DistanceToInternal(5.0f, LengthUnits.Inches);
            tolFiveQuarterInchToInternal = DistanceToInternal(5.25f, LengthUnits.Inches);
            tolFiveHalfInchToInternal = DistanceToInternal(5.5f, LengthUnits.Inches);
            tolSixInchToInternal = DistanceToInternal(6.0f, LengthUnits.Inches);
            tolSevenHalfInchToInternal = DistanceToInternal(7.5f, LengthUnits.Inches);
            tolEightInchToInternal = DistanceToInternal(8.0f, LengthUnits.Inches);
            tolTwelveInchToInternal = DistanceToInternal(12.0f, LengthUnits.Inches);
            tolFourteenInchToInternal = DistanceToInternal(14.0f, LengthUnits.Inches);
            tolSixteenInchToInternal = DistanceToInternal(16.0f, LengthUnits.Inches);
            tolTwentyInchToInternal = DistanceToInternal(20.0f, LengthUnits.Inches);
            tolTwentyFourInchToInternal = DistanceToInternal(24.0f, LengthUnits.Inches);
            tolTwentyFiveInchToInternal = DistanceToInternal(25.0f, LengthUnits.Inches);
            tolThirtySixInchToInternal = DistanceToInternal(36.0f, LengthUnits.Inches);
            tolFortyEightInchToInternal = DistanceToInternal(48.0f, LengthUnits.Inches);
            tolFiftyInchToInternal = DistanceToInternal(50.0f, LengthUnits.Inches);
            tolSixtyInchToInternal = DistanceToInternal(60.0f, LengthUnits.Inches);
            tolOneHundredAndTwentyInchToInternal = DistanceToInternal(120.0f, LengthUnits.Inches);
            tolSevenQuarterInchToInternal = DistanceToInternal(7.25f, LengthUnits.Inches);
            tolNineQuarterInchToInternal = DistanceToInternal(9.25f, LengthUnits.Inches);
            tolNineHalfInchToInternal = DistanceToInternal(9.50f, LengthUnits.Inches);
            tolElevenQuarterInchToInternal = DistanceToInternal(11.25f, LengthUnits.Inches);
            tolElevenSevenEightInchToInternal = DistanceToInternal(11.875f, LengthUnits.Inches);

            // Force thresholds of half a pound and one pound, and a mass tolerance of 0.1 lb
            // through the mass converter.
            tolLoadHalfLbs = ForceToInternal(0.5f, ForceUnits.lb);
            tolPoundToInternal = ForceToInternal(1.0f, ForceUnits.lb);
            tolMass = MassToInternal(0.1f, MassUnits.lb);

            // Plain ratios, not passed through any converter. For example, 0.95 and 1.05 bracket a
            // band of 5% either side of 1, and 0.02 below means 2%.
            tolBearingAreaPercent = 0.95f;
            tolUpperBearingAreaPercent = 1.05f;
            tolMemberLoadEqualMag = 1.0f;
            tolSlaveUniformLoadMagPercent = 0.65f;
            tolSlavePointLoadMagPercent = 0.90f;
            tolSlaveUpperLoadMagPercent = 1.05f;
            tolLoadingComparisonMagPercent = 0.02f;
            // Skew and slope tolerances of 2 degrees, twenty times wider than the 0.1 degree angle
            // tolerance above.
            tolSkewAngle = AngleToInternal(2.0f, AngleUnits.Degrees);
            tolSlopeAngle = SlopeToInternal(2.0f, AngleUnits.Degrees);
       }

		#endregion Constants

		#region Unit Converters

		private static void InitializeUnitConverters()
		{
			// Replaces any previous array with one new instance of each of the 17 converter types
			// listed.
			unitConverters = new UnitConverter[] {
				new LengthConverter(),
				new AngleConverter(),
                new AreaConverter(),
                new VolumeConverter(),
                new MassConverter(),
				new DensityConverter(),
				new ForceConverter(),
				new MomentConverter(),
				new PressureConverter(),
                new LineLoadConverter(),
                new MomentOfInertiaConverter(),
                new SpeedConverter(),
                new TemperatureConverter(),
                new ForcePerUnitLengthConverter(),
                new FlexuralRigidityConverter(),
                new FrequencyConverter(),
                new TimeConverter()
			};
		}

        #endregion
        #region Display Units

        /// <summary>
        /// Static. The initialized flag forces the first call through even when the arguments equal
        /// the current field values. Later calls with unchanged arguments do nothing.
        /// </summary>
        public static void SetDisplayUnits(Units.UnitSet displaySet, Units.FormatOptions formatOptions = Units.FormatOptions.None)
		{
			// check if there is any change
			if(displayUnits != displaySet ||
                displayFormatOptions != formatOptions ||
                displayUnitsInitialized==false)
			{
                // The fields are assigned before ConstructStructureUnitScheme runs, so anything
                // reading these static fields during that call sees the new values.
                displayUnits = displaySet;
                displayFormatOptions = formatOptions;
                LormeNix.Settings.ApplicationSettings.SetDisplayUnits(UnitsFactory.ConstructStructureUnitScheme());
                // Set only after the settings call returns. If that call throws, the flag stays
                // false and the next call retries even with the same arguments.
                displayUnitsInitialized = true;

            }
        }

        /// <summary>
        /// Unlike SetDisplayUnits, there is no change check and nothing is pushed to application
        /// settings. The values are simply overwritten.
        /// </summary>
        public static void SetPrinterUnits(Units.UnitSet printerSet, Units.FormatOptions formatOptions = Units.FormatOptions.None)
        {
            printerUnits = printerSet;
            printerFormatOptions = formatOptions;
          
        }
        #endregion
    }
}
