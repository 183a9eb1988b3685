/*
 * Tests the Units conversion class as a component test and records each check as a named pass/fail
 * entry in a TestLog. RunComponentTest opens a "Units" section in the log, runs every check
 * through RunConversionTests, then closes that section. The checks cover direct unit-to-unit
 * conversions, round-trip chains that must return to their start value, conversions to and from
 * the internal units, and parsing and formatting of distance strings. The string checks depend on
 * the unit set chosen through the static SetDisplayUnits call, so the order of the blocks inside
 * the method matters.
 */
using System;
using Daldaren.ComponentTestHarness;

namespace Daldaren.Shared
{
	[Serializable]
	public class UnitsTestHarness : ITestHarness
	{
		public UnitsTestHarness()
		{
		}

		/// <summary>
		/// Wraps all conversion checks between StartComponentTest and EndComponentTest, so every
		/// LogTestDetail entry they write is grouped under the "Units" heading.
		/// </summary>
		public void RunComponentTest(TestLog Log)
		{
			Log.StartComponentTest("Units");

			RunConversionTests(Log);

			Log.EndComponentTest();
		}

		/// <summary>
		/// Runs each check in sequence on one Units instance and logs a boolean for each one. A
		/// failed check is logged and the method goes on to the next check. Most checks compare
		/// against an expected value within an absolute tolerance rather than testing for exact
		/// equality, because the results are floats.
		/// </summary>
		private void RunConversionTests(TestLog Log)
		{
			// SMALL_RATIO is used as an absolute tolerance, except for the large result 213583.1
			// in3, where it is scaled by the expected value.
			const float SMALL_RATIO = 0.001f;
			Units units = new Units();

			// The first block converts between two named units directly. For example, 1.5 ft times
			// 12 gives 18 in.
			float outValue = units.ConvertUnit(1.5f, Units.LengthUnits.Feet, Units.LengthUnits.Inches);
			Log.LogTestDetail("FeetToInch", (Math.Abs(outValue - 18.0f) < SMALL_RATIO));

			outValue = (units.ConvertUnit(150, Units.LengthUnits.MM, Units.LengthUnits.Inches));
			Log.LogTestDetail("MMToInches", (Math.Abs(outValue - 5.9055118f) < SMALL_RATIO));

			// Chains of conversions that end in the unit they started from (in, ft, mm, m, in)
			// test whether the factors agree with each other. Any mismatch or accumulated rounding
			// would move the result more than 0.001 away from 7.5.
			float TempValue1 = (units.ConvertUnit(7.5f, Units.LengthUnits.Inches, Units.LengthUnits.Feet));
			float TempValue2 = (units.ConvertUnit(TempValue1, Units.LengthUnits.Feet, Units.LengthUnits.MM));
			float TempValue3 = (units.ConvertUnit(TempValue2, Units.LengthUnits.MM, Units.LengthUnits.Meters));
			outValue = (units.ConvertUnit(TempValue3, Units.LengthUnits.Meters, Units.LengthUnits.Inches));
			Log.LogTestDetail("MultipleDistanceConversions", (Math.Abs(outValue - 7.5f) < SMALL_RATIO));

			// 0.5 rad times 180/π is about 28.6479 degrees.
			outValue = units.ConvertUnit(.5f, Units.AngleUnits.Radians, Units.AngleUnits.Degrees);
			Log.LogTestDetail("RadiansToDegrees", (Math.Abs(outValue - 28.6478f) < SMALL_RATIO));

			outValue = (units.ConvertUnit(200, Units.AreaUnits.ft2, Units.AreaUnits.m2));
			// The expected value is a double literal, so the float result is widened to double for
			// the subtraction.
			Log.LogTestDetail("SqFtToSqM", (Math.Abs(outValue - 18.5806259812893) < SMALL_RATIO));

			TempValue1 = (units.ConvertUnit(35, Units.AreaUnits.ft2, Units.AreaUnits.mm2));
			TempValue2 = (units.ConvertUnit(TempValue1, Units.AreaUnits.mm2, Units.AreaUnits.cm2));
			TempValue3 = (units.ConvertUnit(TempValue2, Units.AreaUnits.cm2, Units.AreaUnits.in2));
			TempValue1 = (units.ConvertUnit(TempValue3, Units.AreaUnits.in2, Units.AreaUnits.ft2));
			Log.LogTestDetail("MultipleAreaConversions", (Math.Abs(TempValue1 - 35f) < SMALL_RATIO));

			outValue = (units.ConvertUnit(3.5f, Units.VolumeUnits.m3, Units.VolumeUnits.in3));
			// A tolerance scaled by the value, 0.001 × 213583.1 ≈ 213.6, because an absolute 0.001
			// is smaller than the float spacing at this size.
			Log.LogTestDetail("CubicMetersToCubicInches", (Math.Abs(outValue - 213583.1) < SMALL_RATIO * 213583.1));

			// 35 m³ becomes 3.5e7 cm³ partway through the chain. The round trip still has to come
			// back to 35 within 0.001.
			TempValue1 = (units.ConvertUnit(35f, Units.VolumeUnits.m3, Units.VolumeUnits.cm3));
			TempValue2 = (units.ConvertUnit(TempValue1, Units.VolumeUnits.cm3, Units.VolumeUnits.in3));
			TempValue3 = (units.ConvertUnit(TempValue2, Units.VolumeUnits.in3, Units.VolumeUnits.ft3));
			TempValue1 = (units.ConvertUnit(TempValue3, Units.VolumeUnits.ft3, Units.VolumeUnits.m3));
			Log.LogTestDetail("MultipleVolumeConversions", (Math.Abs(TempValue1 - 35f) < SMALL_RATIO));

			outValue = (units.ConvertUnit(120f, Units.MassUnits.kg, Units.MassUnits.lb));
			Log.LogTestDetail("kgTolb", (Math.Abs(outValue - 264.552) < SMALL_RATIO));

			TempValue1 = (units.ConvertUnit(35f, Units.MassUnits.kg, Units.MassUnits.shortTon));
			TempValue2 = (units.ConvertUnit(TempValue1, Units.MassUnits.shortTon, Units.MassUnits.lb));
			TempValue3 = (units.ConvertUnit(TempValue2, Units.MassUnits.lb, Units.MassUnits.kg));
			Log.LogTestDetail("MultipleMassConversions", (Math.Abs(TempValue3 - 35f) < SMALL_RATIO));

			outValue = (units.ConvertUnit(120f, Units.DensityUnits.kn_m3, Units.DensityUnits.lb_in3));
			Log.LogTestDetail("kN_m3Tolb_in3", (Math.Abs(outValue - 0.44208002f) < SMALL_RATIO));

			TempValue1 = (units.ConvertUnit(35f, Units.DensityUnits.kn_m3, Units.DensityUnits.lb_ft3));
			TempValue2 = (units.ConvertUnit(TempValue1, Units.DensityUnits.lb_ft3, Units.DensityUnits.kg_m3));
			TempValue3 = (units.ConvertUnit(TempValue2, Units.DensityUnits.kg_m3, Units.DensityUnits.kn_m3));
			Log.LogTestDetail("MultipleDensityConversions", (Math.Abs(TempValue3 - 35f) < SMALL_RATIO));

			outValue = (units.ConvertUnit(50f, Units.ForceUnits.kg, Units.ForceUnits.lb));
			// This check uses its own looser absolute tolerance of 0.1 instead of SMALL_RATIO: 50
			// kgf is about 110.23 lbf.
			Log.LogTestDetail("kgfTolbf", (Math.Abs(outValue - 110.2311) < 0.1));
			outValue = (units.ConvertUnit(120f, Units.MomentUnits.Nm, Units.MomentUnits.lbin));
			Log.LogTestDetail("NmTolbin", (Math.Abs(outValue - 1062.0895) < SMALL_RATIO));

			TempValue1 = (units.ConvertUnit(35f, Units.MomentUnits.lbft, Units.MomentUnits.kNm));
			TempValue2 = (units.ConvertUnit(TempValue1, Units.MomentUnits.kNm, Units.MomentUnits.Nm));
			TempValue3 = (units.ConvertUnit(TempValue2, Units.MomentUnits.Nm, Units.MomentUnits.lbft));
			Log.LogTestDetail("MultipleMomentConversions", (Math.Abs(TempValue3 - 35f) < SMALL_RATIO));

			outValue = (units.ConvertUnit(120f, Units.PressureUnits.Pa, Units.PressureUnits.lb_in2));
			Log.LogTestDetail("PaTolb_in2", (Math.Abs(outValue - 0.0174f) < SMALL_RATIO));

			TempValue1 = (units.ConvertUnit(35f, Units.PressureUnits.kN_m2, Units.PressureUnits.lb_ft2));
			TempValue2 = (units.ConvertUnit(TempValue1, Units.PressureUnits.lb_ft2, Units.PressureUnits.kg_m2));
			TempValue3 = (units.ConvertUnit(TempValue2, Units.PressureUnits.kg_m2, Units.PressureUnits.kN_m2));
			Log.LogTestDetail("MultiplePressureConversions", (Math.Abs(TempValue3 - 35f) < SMALL_RATIO));

			outValue = (units.ConvertUnit(120f, Units.LineLoadUnits.N_m, Units.LineLoadUnits.lb_in));
			Log.LogTestDetail("N_mTolb_in", (Math.Abs(outValue - 0.68532f) < SMALL_RATIO));

			TempValue1 = (units.ConvertUnit(35f, Units.LineLoadUnits.lb_ft, Units.LineLoadUnits.kg_m));
			TempValue2 = (units.ConvertUnit(TempValue1, Units.LineLoadUnits.kg_m, Units.LineLoadUnits.N_cm));
			TempValue3 = (units.ConvertUnit(TempValue2, Units.LineLoadUnits.N_cm, Units.LineLoadUnits.lb_ft));
			Log.LogTestDetail("MultipleLineLoadConversions", (Math.Abs(TempValue3 - 35f) < SMALL_RATIO));

			// ForcePerUnitLengthUnits is checked with the same inputs and expected values as
			// LineLoadUnits: 120 N/m gives about 0.68532 lb/in.
			outValue = (units.ConvertUnit(120f, Units.ForcePerUnitLengthUnits.N_m, Units.ForcePerUnitLengthUnits.lb_in));
			Log.LogTestDetail("N_mTolb_in", (Math.Abs(outValue - 0.68532f) < SMALL_RATIO));

			TempValue1 = (units.ConvertUnit(35f, Units.ForcePerUnitLengthUnits.lb_ft, Units.ForcePerUnitLengthUnits.kg_m));
			TempValue2 = (units.ConvertUnit(TempValue1, Units.ForcePerUnitLengthUnits.kg_m, Units.ForcePerUnitLengthUnits.N_cm));
			TempValue3 = (units.ConvertUnit(TempValue2, Units.ForcePerUnitLengthUnits.N_cm, Units.ForcePerUnitLengthUnits.lb_ft));
			Log.LogTestDetail("MultipleForcePerUnitLengthConversions", (Math.Abs(TempValue3 - 35f) < SMALL_RATIO));


			outValue = (units.ConvertUnit(120f, Units.MomentOfInertiaUnits.m4, Units.MomentOfInertiaUnits.in4));
			Log.LogTestDetail("m4Toin4", (Math.Abs(outValue - 2.883012e8f) < SMALL_RATIO));

			TempValue1 = (units.ConvertUnit(35f, Units.MomentOfInertiaUnits.m4, Units.MomentOfInertiaUnits.in4));
			TempValue2 = (units.ConvertUnit(TempValue1, Units.MomentOfInertiaUnits.in4, Units.MomentOfInertiaUnits.mm4));
			TempValue3 = (units.ConvertUnit(TempValue2, Units.MomentOfInertiaUnits.mm4, Units.MomentOfInertiaUnits.m4));
			Log.LogTestDetail("MultipleMomentOfInertiaConversions", (Math.Abs(TempValue3 - 35f) < SMALL_RATIO));

			outValue = (units.ConvertUnit(120f, Units.SpeedUnits.m_s, Units.SpeedUnits.ft_s));
			Log.LogTestDetail("m_sToft_s", (Math.Abs(outValue - 393.7008) < SMALL_RATIO));

			TempValue1 = (units.ConvertUnit(35f, Units.SpeedUnits.km_hr, Units.SpeedUnits.mph));
			TempValue2 = (units.ConvertUnit(TempValue1, Units.SpeedUnits.mph, Units.SpeedUnits.in_s));
			TempValue3 = (units.ConvertUnit(TempValue2, Units.SpeedUnits.in_s, Units.SpeedUnits.km_hr));
			Log.LogTestDetail("MultipleSpeedConversions", (Math.Abs(TempValue3 - 35f) < SMALL_RATIO));

			// 32 °F must map to 0 °C. This exercises the offset in the temperature conversion as
			// well as the scale, so the check is an absolute value against zero.
			outValue = (units.ConvertUnit(32.0f, Units.TemperatureUnits.fahrenheit, Units.TemperatureUnits.celsius));
			Log.LogTestDetail("FahrenheitToCelsius", (Math.Abs(outValue) < SMALL_RATIO));

			// Verify Display
			Units.SetDisplayUnits(Units.UnitSet.Imperial_Output, Units.FormatOptions.None);
			// SetDisplayUnits and SetPrinterUnits are static, so the unit set chosen here is
			// shared state. It controls how the following DisplayStringToInternal and
			// InternalToDisplayString calls read and write distances.
			Units.SetPrinterUnits(Units.UnitSet.Imperial_Output, Units.FormatOptions.None);

			// The expected values in the Internal/ToInternal checks give the internal units: 1
			// internal distance unit is 12 in and 1000 mm is 3.28084, so internal distance is
			// feet.
			outValue = units.InternalToDistance(1, Units.LengthUnits.Inches);
			Log.LogTestDetail("InternalToInches", (Math.Abs(outValue - 12.0f) < SMALL_RATIO));

			TempValue1 = (units.DistanceToInternal(1000, Units.LengthUnits.MM));
			Log.LogTestDetail("MMToInternal", (Math.Abs(TempValue1 - 3.28084f) < SMALL_RATIO));

			// In this unit set, "5.", "50000" and "5'" must all parse to exactly 5 feet. The
			// packed digit form "50000" reads as 5 ft, 00 in, 00 sixteenths.
			TempValue1 = units.DisplayStringToInternal("5.", Units.Type.Distance);
			Log.LogTestDetail("DisplayStringToInternal", TempValue1 == 5f);

			TempValue2 = units.DisplayStringToInternal("50000", Units.Type.Distance);
			Log.LogTestDetail("DisplayStringToInternal-2", TempValue2 == 5f);

			TempValue3 = units.DisplayStringToInternal("5'", Units.Type.Distance);
			Log.LogTestDetail("DisplayStringToInternal-3", TempValue3 == 5f);

			// The same packed layout in reverse: 60 internal feet formats as "600000", that is 60
			// ft, 00 in, 00 sixteenths.
			string s = units.InternalToDisplayString(60f, Units.Type.Distance, false);
			Log.LogTestDetail("InternalToDisplay", s == "600000");

			outValue = units.InternalToDistance(5f, Units.LengthUnits.MM);
			Log.LogTestDetail("InternalToMM", (Math.Abs(outValue - 1524.0f) < SMALL_RATIO));
			outValue = units.InternalToDistance(5f, Units.LengthUnits.Feet);
			Log.LogTestDetail("InternalToFeet", (Math.Abs(outValue - 5.0f) < SMALL_RATIO));
			// Values a few float steps below and above 26 ft must both format as "260000".
			// Rounding noise next to a whole foot must not fall back to 25 ft with a carried
			// remainder.
			TempValue1 = 25.999996f;
			s = units.InternalToDisplayString(TempValue1, Units.Type.Distance, false);
			Log.LogTestDetail(" '260000' = InternalToDisplayString(25.9999962,Units.LengthUnits,false)", s == "260000");
			TempValue1 = 26.000004f;
			s = units.InternalToDisplayString(TempValue1, Units.Type.Distance, false);
			Log.LogTestDetail(" '260000' = InternalToDisplayString(26.0000038,Units.LengthUnits,false)", s == "260000");
			// 4.3368053 ft is 4 ft 4.0417 in. The 0.0417 in is about 0.67 sixteenth, which rounds
			// to 1, so the result is "40401".
			TempValue1 = 4.3368053f;
			s = units.InternalToDisplayString(TempValue1, Units.Type.Distance, false);
			Log.LogTestDetail("'40401' = InternalToDisplayString(4.336805552F,Units.LengthUnits,false)", s == "40401");
			// Parsing "40401" gives 4 + 4/12 + 1/192 ≈ 4.33854. That is about 0.0017 away from the
			// input, so this round trip uses a .005 tolerance.
			TempValue2 = units.DisplayStringToInternal(s, Units.Type.Distance);
			Log.LogTestDetail(" units.DisplayStringToInternal('40401', Units.Type.Distance)", (Math.Abs(TempValue2 - TempValue1) < .005f));
			// The hyphenated form reads feet, inches, sixteenths: 8 + 2/12 + 4/192 = 8.1875,
			// within 0.001 of 8.188.
			TempValue1 = units.DisplayStringToInternal("8-02-04", Units.Type.Distance);
			Log.LogTestDetail("FIS DisplayStringToInternal 8-02-04 == 8.188'", (Math.Abs(TempValue1 - 8.188) < SMALL_RATIO));


			// Switches to Imperial3_Output. From here on the expected strings show feet and inches
			// with a reduced fraction, and the feet part is left out when it is zero.
			Units.SetDisplayUnits(Units.UnitSet.Imperial3_Output, Units.FormatOptions.None);
			s = units.InternalToDisplayString(5.125f, Units.Type.Distance, true);
			Log.LogTestDetail("FIF InternalToDisplay 5.125 == 5' 1 1/2\"", s == "5' 1 1/2\"");
			s = units.InternalToDisplayString(.4270833f, Units.Type.Distance, true);
			Log.LogTestDetail("FIF InternalToDisplay .4270833 == 5 1/8\"", s == "5 1/8\"");
			s = units.InternalToDisplayString(.260417f, Units.Type.Distance, true);
			Log.LogTestDetail("FIF InternalToDisplay .260417 == 3 1/8\"", s == "3 1/8\"");
			// 5.075 ft is 5 ft 0.9 in. 0.9 in is 14.4 sixteenths, which becomes 14/16 = 7/8, so
			// the result is "5' 0 7/8\"".
			s = units.InternalToDisplayString(5.075f, Units.Type.Distance, true);
			Log.LogTestDetail("FIF InternalToDisplay 5.075 == 5' 0 7/8\"", s == "5' 0 7/8\"");
			// With no unit mark, a value with a fraction parses as inches: 5 23/32 in = 5.71875/12
			// ≈ 0.4766 ft.
			TempValue1 = units.DisplayStringToInternal("5 23/32", Units.Type.Distance);
			Log.LogTestDetail("FIF DisplayStringToInternal 5 23/32 == .476", (Math.Abs(TempValue1 - .476) < SMALL_RATIO));
			TempValue1 = units.DisplayStringToInternal("5'", Units.Type.Distance);
			Log.LogTestDetail("FIF DisplayStringToInternal 5' == 5.0", TempValue1 == 5.0);
			TempValue2 = units.DisplayStringToInternal("3' 10.5\"", Units.Type.Distance);
			Log.LogTestDetail("FIF DisplayStringToInternal 3' 10.5\" == 3.875", (Math.Abs(TempValue2 - 3.875) < SMALL_RATIO));
			TempValue3 = units.DisplayStringToInternal("5/16\"", Units.Type.Distance);
			Log.LogTestDetail("FIF DisplayStringToInternal 5/16\" == .026'", (Math.Abs(TempValue3 - .026) < SMALL_RATIO));
			// Metric suffixes are accepted in this unit set as well: 5 m = 16.404 ft, 5 cm ≈ 0.164
			// ft, 5 mm ≈ 0.016 ft.
			TempValue1 = units.DisplayStringToInternal("5m", Units.Type.Distance);
			Log.LogTestDetail("FIF DisplayStringToInternal 5m == 16.404'", (Math.Abs(TempValue1 - 16.404) < SMALL_RATIO));
			TempValue2 = units.DisplayStringToInternal("5cm", Units.Type.Distance);
			Log.LogTestDetail("FIF DisplayStringToInternal 5cm == .164'", (Math.Abs(TempValue2 - .164) < SMALL_RATIO));
			TempValue3 = units.DisplayStringToInternal("5mm", Units.Type.Distance);
			Log.LogTestDetail("FIF DisplayStringToInternal 5mm == .016'", (Math.Abs(TempValue3 - .016) < SMALL_RATIO));
			// A packed digit string is still read as feet, inches, sixteenths: 127 + 8/12 + 8/192
			// ≈ 127.708 ft.
			TempValue1 = units.DisplayStringToInternal("1270808", Units.Type.Distance);
			Log.LogTestDetail("FIF DisplayStringToInternal 1270808 == 127.708'", (Math.Abs(TempValue1 - 127.708) < SMALL_RATIO));


			// Switches to Imperial4_Output, where inches print as decimals with three places. For
			// example, 5.075 ft prints as 5' 0.900". This unit set stays in effect when the method
			// returns.
			Units.SetDisplayUnits(Units.UnitSet.Imperial4_Output, Units.FormatOptions.None);
			s = units.InternalToDisplayString(5.125f, Units.Type.Distance, true);
			Log.LogTestDetail("FID InternalToDisplay 5.125' == 5' 1.500\"", s == "5' 1.500\"");
			s = units.InternalToDisplayString(.4270833f, Units.Type.Distance, true);
			Log.LogTestDetail("FID InternalToDisplay .4270833' == 5.125\"", s == "5.125\"");
			s = units.InternalToDisplayString(.260417f, Units.Type.Distance, true);
			Log.LogTestDetail("FID InternalToDisplay .260417' == 3.125\"", s == "3.125\"");
			s = units.InternalToDisplayString(5.075f, Units.Type.Distance, true);
			Log.LogTestDetail("FID InternalToDisplay 5.075' == 5' 0.900\"", s == "5' 0.900\"");

			// Internal angle is radians: 0.5 rad is about 28.648°, and 45° is π/4 ≈ 0.7854.
			outValue = units.InternalToAngle(.5f, Units.AngleUnits.Degrees);
			Log.LogTestDetail("InternalToDegrees", (Math.Abs(outValue - 28.64789f) < SMALL_RATIO));
			TempValue1 = (units.AngleToInternal(45, Units.AngleUnits.Degrees));
			Log.LogTestDetail("DegreesToInternal", (Math.Abs(TempValue1 - 0.7853982) < SMALL_RATIO));

			// Internal area is square feet: 0.1 ft² is 92.90304 cm², and 2000 cm² is about 2.1528
			// ft².
			TempValue1 = units.InternalToArea(0.1f, Units.AreaUnits.cm2);
			Log.LogTestDetail("InternalToArea", (Math.Abs(TempValue1 - 92.90304f) < SMALL_RATIO));
			TempValue1 = units.AreaToInternal(2000, Units.AreaUnits.cm2);
			Log.LogTestDetail("AreaToInternal", (Math.Abs(TempValue1 - 2.152782f) < SMALL_RATIO));

			// Internal volume is cubic feet, because 1 m³ is about 35.3147 ft³.
			TempValue1 = units.InternalToVolume(50, Units.VolumeUnits.m3);
			Log.LogTestDetail("InternalToVolume", (Math.Abs(TempValue1 - 1.415842f) < SMALL_RATIO));
			TempValue1 = units.VolumeToInternal(1, Units.VolumeUnits.m3);
			Log.LogTestDetail("VolumeToInternal", (Math.Abs(TempValue1 - 35.31467f) < SMALL_RATIO));

			// Internal mass and force are pounds: 10 lb is about 4.5359 kg, and 10 lbf is about
			// 44.48 N.
			TempValue1 = (units.InternalToMass(10, Units.MassUnits.kg));
			Log.LogTestDetail("InternalToMass", (Math.Abs(TempValue1 - 4.535924f) < SMALL_RATIO));
			TempValue1 = (units.MassToInternal(5, Units.MassUnits.kg));
			Log.LogTestDetail("MassToInternal", (Math.Abs(TempValue1 - 11.02311f) < SMALL_RATIO));

			TempValue1 = (units.InternalToDensity(1, Units.DensityUnits.kg_m3));
			Log.LogTestDetail("InternalToDensity", (Math.Abs(TempValue1 - 16.01846f) < SMALL_RATIO));
			TempValue1 = (units.DensityToInternal(10, Units.DensityUnits.kg_m3));
			Log.LogTestDetail("DensityToInternal", (Math.Abs(TempValue1 - .6242796f) < SMALL_RATIO));

			TempValue1 = (units.InternalToForce(10, Units.ForceUnits.n));
			Log.LogTestDetail("InternalToForce", (Math.Abs(TempValue1 - 44.48222f) < SMALL_RATIO));
			TempValue1 = (units.ForceToInternal(10, Units.ForceUnits.kg));
			Log.LogTestDetail("ForceToInternal", (Math.Abs(TempValue1 - 22.04623f) < SMALL_RATIO));

			// Internal moment is pound-feet: 10 lb·ft is about 13.558 N·m.
			TempValue1 = (units.InternalToMoment(10, Units.MomentUnits.Nm));
			Log.LogTestDetail("InternalToMoment", (Math.Abs(TempValue1 - 13.55818f) < SMALL_RATIO));
			TempValue1 = (units.MomentToInternal(10, Units.MomentUnits.kgm));
			Log.LogTestDetail("MomentToInternal", (Math.Abs(TempValue1 - 72.33014f) < SMALL_RATIO));

			// Internal pressure is pounds per square foot, because 10 lb/in² times 144 gives
			// exactly 1440.
			TempValue1 = (units.InternalToPressure(10, Units.PressureUnits.kg_m2));
			Log.LogTestDetail("InternalToPressure", (Math.Abs(TempValue1 - 48.82428f) < SMALL_RATIO));
			TempValue1 = (units.PressureToInternal(10, Units.PressureUnits.lb_in2));
			Log.LogTestDetail("PressureToInternal", (Math.Abs(TempValue1 - 1440) < SMALL_RATIO));

			// Internal line load is pounds per foot: 10 lb/ft is about 145.939 N/m.
			TempValue1 = (units.InternalToLineLoad(10, Units.LineLoadUnits.N_m));
			Log.LogTestDetail("InternalToLineLoad", (Math.Abs(TempValue1 - 145.939f) < SMALL_RATIO));
			TempValue1 = (units.LineLoadToInternal(10, Units.LineLoadUnits.kg_m));
			Log.LogTestDetail("LineLoadToInternal", (Math.Abs(TempValue1 - 6.71970f) < SMALL_RATIO));

			TempValue1 = (units.InternalToForcePerUnitLength(10, Units.ForcePerUnitLengthUnits.N_m));
			Log.LogTestDetail("InternalToForcePerUnitLength", (Math.Abs(TempValue1 - 145.939f) < SMALL_RATIO));
			TempValue1 = (units.ForcePerUnitLengthToInternal(10, Units.ForcePerUnitLengthUnits.kg_m));
			Log.LogTestDetail("ForcePerUnitLengthToInternal", (Math.Abs(TempValue1 - 6.71970f) < SMALL_RATIO));

			// Internal moment of inertia is in⁴, not ft⁴: 1 in⁴ is about 41.6231 cm⁴.
			TempValue1 = (units.InternalToMomentOfInertia(1, Units.MomentOfInertiaUnits.cm4));
			Log.LogTestDetail("InternalToMomentOfInertia", (Math.Abs(TempValue1 - 41.6231f) < SMALL_RATIO));
			TempValue1 = (units.MomentOfInertiaToInternal(1000, Units.MomentOfInertiaUnits.cm4));
			Log.LogTestDetail("MomentOfInertiaToInternal", (Math.Abs(TempValue1 - 24.0251f) < SMALL_RATIO));

			// Internal speed is feet per second: 100 ft/s = 30.48 m/s = 109.728 km/h.
			TempValue1 = (units.InternalToSpeed(100, Units.SpeedUnits.km_hr));
			Log.LogTestDetail("InternalToSpeed", (Math.Abs(TempValue1 - 109.728f) < SMALL_RATIO));
			TempValue1 = (units.SpeedToInternal(10, Units.SpeedUnits.m_s));
			Log.LogTestDetail("SpeedToInternal", (Math.Abs(TempValue1 - 32.8084f) < SMALL_RATIO));

			// Internal temperature is Fahrenheit: 80 °F is 26.667 °C, and 20 °C is 68 °F.
			TempValue1 = (units.InternalToTemperature(80.0f, Units.TemperatureUnits.celsius));
			Log.LogTestDetail("InternalToTemperature", (Math.Abs(TempValue1 - 26.66667f) < SMALL_RATIO));
			TempValue1 = (units.TemperatureToInternal(20.0f, Units.TemperatureUnits.celsius));
			Log.LogTestDetail("TemperatureToInternal", (Math.Abs(TempValue1 - 68f) < SMALL_RATIO));

		}
	}
}
