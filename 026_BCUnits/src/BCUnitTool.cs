/*
 * Converts engineering quantities between a stored base value and the units a user sees, formats
 * them as text and parses text back. BCUnitTool's static methods fill a shared list of unit groups
 * on the first call, find the group that holds the requested UnitsType, and pass the work to that
 * group's Unit. ConvertToBase multiplies by the unit's factor, and ConvertToUser divides by it and
 * by a power of ten. GetString formats the converted number and attaches the first suffix
 * according to the unit's flag bits. Parsing runs the other way: the text is trimmed, the group
 * and UnitMultiplier take their parts of it, and the number is converted to base;
 * UnitFormatInchFraction adds helpers that write and read binary fractions such as 7/16.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BCUnits
{
    public static class BCUnitTool
    {
        /// <summary>
        /// Each TD_ factor multiplies a value in its unit to give the group's base unit, the way
        /// ConvertToBase applies factors; for example 10 ft × 0.3048 = 3.048 m.
        /// </summary>
        public const double TD_INCHES = 0.0254;
        public const double TD_FEET = 0.3048;
        public const double TD_PSF = 47.88026809692383;
        public const double TD_PLF = 14.59386157989502;
        public const double TD_POUNDS = 4.4482216152605;
        public const double TD_FORCEPOUNDS = 1.3558179483314003;
        public const double TD_CENTIMETERS = 0.01;
        public const double TD_MILLIMETERS = 0.001;
		/// <summary>
		/// Degrees per radian (180/π). The angle group registers 1/TD_DEGREE as the degree factor,
		/// so 90 degrees converts to base as 90 / 57.2958 ≈ 1.5708.
		/// </summary>
		public const double TD_DEGREE = 57.29577951308232;
        public const double PRECISION = 0.0001;

        /// <summary>
        /// Same value as TD_POUNDS; the force group uses this name for both pound formats.
        /// </summary>
        public const double N_PER_LB = 4.4482216152605;

		/// <summary>
		/// Equals 1 / TD_INCHES⁴ (1 / 4.1623e-7), so multiplying a value in m⁴ by it gives in⁴.
		/// </summary>
		public const double TD_METERSFOURTH_TO_INCHESFOURTH = 2.40250961e+06;


		/// <summary>
		/// Sentinel returned by the lookup and parse paths when a type or text can't be handled;
		/// GetString and GetUnitString return its ToString form instead of the number.
		/// </summary>
		public const double UNABLE_TO_INTERPRET = -99999.999;
        /// <summary>
        /// Each member identifies one UnitGroup, and every public switch below lists all fifteen.
        /// </summary>
        internal enum Facets { Angle, Percentage, Force, ForceMoment, ForcePerLinear, ForcePerSquare, Length, LOver, Speed, Density, Stiffness, Inertia, Volume, Coefficient, Duration };

        // global vars....
        static List<UnitGroup> UnitGroups = new List<UnitGroup>();
        /// <summary>
        /// Each value is the power of ten that Unit.ConvertToUser divides a display value by; Kilo
        /// turns 2500 into 2.5.
        /// </summary>
        public enum Tens
        {
            Femto = -15,
            Pico = -12,
            Nano = -9,
            Micro = -6,
            Milli = -3,
            Zero = 0,
            Kilo = 3,
            Mega = 6,
            Giga = 9,
            Tera = 12,
            Peta = 15,
            tens = 1,
        };
        /// <summary>
        /// Serialized values are these numbers. A member with no explicit value takes the one
        /// before it plus one, so kNpermFmt is 38 after kNmFmt = 37, and inserting a member into a
        /// run shifts every member that follows it.
        /// </summary>
        [Serializable]
        public enum UnitsType
        {
            kUseDefaultFmt = 0,
            kBCCalcFmt,                     // 1
            kBCCalcInchesFmt,               // 2
            kMetersFmt,                     // 3
            kCmFmt,                         // 4
            kMmFmt,                         // 5
            kMetersWSuffixFmt,              // 6
            kCmWSuffixFmt,                  // 7
            kMmWSuffixFmt,                  // 8
            kImpFtFmt,                      // 9
            kImpFtWInchesFmt,               // 10
            kArchiFmt = 13,                 // 13
            kInchesFmt = 11,                // 11
            kInchesWSuffixFmt = 12,         // 12
            kInchesFractionFmt = 90,
            kLBSFmt = 14,                   // 14
            kFtLbsFmt,                      // 15
            kPLFFmt,                        // 16
            kPSFFmt,                        // 17
            kkNFmt,                         // 18
            kkNmFmt,                        // 19
            kkNpermFmt,                     // 20
            kkPaFmt,                        // 21
            kkNpM2Fmt = 42,
            kKgFmt = 22,                    // 22
            kKgmFmt,                        // 23
            kKgpMFmt,                       // 24
            kKgpM2Fmt,                      // 25
            kNFmt,                          // 26
            kNmFmt = 37,
            kNpermFmt,                      // 38
            kPascalsFmt,                    // 39
            kNpM2Fmt = 43,  //N per meter²
            kNmmFmt = 44,
            kNpmmFmt,
            kNpmm2Fmt,
            kDegrees = 27,                  // 27
            kRiseOver10,                    // 28
            kRiseOver12,                    // 29
            kDurationUSFmt,                 // 30
            kDurationCAFmt,                 // 31
            kLOverFmt,                      // 32
            kLBSWSuffixFmt,                 // 33
            kFtLbsWSuffixFmt,               // 34
            kPLFWSuffixFmt,                 // 35
            kPSFWSuffixFmt,                 // 36
			
			kPSIWSuffixFmt = 47,		    // 47
            kKgpCm2WSuffixFmt,              // 48
            kKgCmWSuffixFmt,                // 49

			kMilePerHour = 61,				// 61
            kkmPerHour,						// 62

            kMPaFmt = 63,
            kKsiFmt,
            kKsfFmt,

            kkNpM3Fmt = 70,
            kLbspft3Fmt,
            kLbspin3Fmt,

            kkNmm2Fmt = 74,
            kLbsIn2Fmt,
            
            kMeters4Fmt = 80,
            kInch4Fmt,
            kFeet4Fmt,
            kMm4Fmt,

            kMeters3Fmt = 85,
            kInch3Fmt,
            kFeet3Fmt,
            kMm3Fmt,

			kCoefficient = 91,				// 91
			kUnitaryFmt,                    // 92
			kPercentageFmt,                 // 93
			kPSIFmt = 95,
            kPLIFmt = 96,

			kBoolean = 52,					// 52
            kString,                        // 53
            kInt,                           // 54
            kNoType = 999,					// 999

            KiloNewtonMeterPerRadian = 1000,
            KipFeetPerRadian = 1001,
        };

        /// <summary>
        /// Returns one tuple per selectable unit in the group that holds type: its identifier, its
        /// context name and a suggested multiplier; null when no group holds type.
        /// </summary>
        public static List<Tuple<UnitsType, string, Tens>> GetUnitList(UnitsType type, double samplevalue = 0)
        {
            if (UnitGroups.Count == 0)
            {
                // Initialize the Unit Groups. This only runs once. 
                InitUnitGroups();
            }

            UnitGroup group = GetUnitGroup(type);
            if (group == null)
            {
                return null;
            }
            List < Tuple<UnitsType, string, Tens> > alternatives = new List<Tuple<UnitsType, string, Tens>>();
            foreach (var entry in group.units)
            {
                if ((entry.suffixflag & (byte)Unit.Omitted) != 0)
                {
                    // This unit is not selectable
                    continue;
                }
                Tens samplemultiplier = BCUnitTool.Tens.Zero;
                // When a sample is given, its magnitude is converted to each unit, and only a
                // result below 1e-5 or above 1e6 gets an engineering multiplier, with the exponent
                // floored to a multiple of three. For 2.5e7 in Pa, log10 is 7.40, and 7.40/3
                // floors to 2, giving Mega (6); the same sample in MPa is 25 and keeps Zero.
                if (samplevalue != 0)
                {
                    double sampletest = entry.ConvertToUser(Math.Abs(samplevalue), Tens.Zero);
                    if (sampletest < Math.Pow(10, -5) || sampletest > Math.Pow(10, 6))
                    {
                        // Rare exponents don't fit this context
                        samplemultiplier = (Tens)(3 * Math.Floor(Math.Log10(sampletest) / 3));
                    }
                }
                alternatives.Add(new Tuple<UnitsType, string, Tens>(entry.identifier, entry.GetUnitNameContext(), samplemultiplier));
            }
            return alternatives;
        }

        /// <summary>
        /// Hands the range straight to UnitMultiplier.GetList.
        /// </summary>
        public static List<Tuple<Tens, string>> GetTensList(Tens positive, Tens negative = Tens.Zero)
        {
            return UnitMultiplier.GetList(positive, negative);
        }

        /// <summary>
        /// Returns the unit's display name (its title, else its first suffix) with the multiplier
        /// text in front. Gives null when no group holds type, and the sentinel as text when the
        /// group has no unit for it.
        /// </summary>
        public static string GetUnitString(UnitsType type, Tens multiplier = Tens.Zero)
        {
            if (UnitGroups.Count == 0)
            {
                // Initialize the Unit Groups. This only runs once. 
                InitUnitGroups();
            }

            UnitGroup group = GetUnitGroup(type);
            if (group == null)
            {
                return null;
            }
            Unit unit = group.GetUnit(type);
            if (unit == null)
            {
                return UNABLE_TO_INTERPRET.ToString();
            }
            return unit.GetUnitString(multiplier);
        }

		/// <summary>
		/// Converts a base value to the unit of type, rounds it to precision places and adds the
		/// suffix; a failed lookup yields the sentinel as text rather than null.
		/// </summary>
		public static string GetString(double value, UnitsType type, int precision = 0, bool suffix = true, bool trimTrailingZeros = true, Tens multiplier = Tens.Zero)
		{
			if (UnitGroups.Count == 0)
			{
				// Initialize the Unit Groups. This only runs once. 
				InitUnitGroups();
			}

			UnitGroup group = GetUnitGroup(type);
			if (group == null)
			{
				return UNABLE_TO_INTERPRET.ToString();
			}
			Unit unit = group.GetUnit(type);
			if (unit == null)
			{
				return UNABLE_TO_INTERPRET.ToString();
			}
			// The case list names every Facets member, so the trailing return is reached only for
			// an identifier outside the enum.
			switch (group.identifier)
			{
				case Facets.Angle:
				case Facets.Percentage:
				case Facets.Force:
				case Facets.ForceMoment:
				case Facets.ForcePerLinear:
				case Facets.ForcePerSquare:
				case Facets.LOver:
				case Facets.Duration:
				case Facets.Length:
				case Facets.Speed:
				case Facets.Density:
				case Facets.Stiffness:
                case Facets.Volume:
                case Facets.Inertia:
                case Facets.Coefficient:
					return unit.GetString(value, precision, suffix, trimTrailingZeros, multiplier);
				
				
			}
			return UNABLE_TO_INTERPRET.ToString();
		}

        /// <summary>
        /// Parses text entered in the unit of type and returns it in base units. Null or empty text
        /// gives 0 before any lookup, while text that can't be read gives UNABLE_TO_INTERPRET.
        /// </summary>
        public static double GetValue(string input, UnitsType type)
        {
            if (String.IsNullOrEmpty(input))
            {
                return 0;
            }
            if (UnitGroups.Count == 0)
            {
                // Initialize the Unit Groups. This only runs once. 
                InitUnitGroups();
            }

            UnitGroup group = GetUnitGroup(type);
            if (group == null)
            {
                return UNABLE_TO_INTERPRET;
            }
            Unit unit = group.GetUnit(type);
            if (unit == null)
            {
                return UNABLE_TO_INTERPRET;
            }
            switch (group.identifier)
            {
                case Facets.Angle:
                case Facets.Percentage:           
                case Facets.Force:
                case Facets.ForceMoment:
                case Facets.ForcePerLinear:
                case Facets.ForcePerSquare:
                case Facets.LOver:
                case Facets.Duration:
                case Facets.Length:
                case Facets.Speed:
                case Facets.Density:
                case Facets.Stiffness:
                case Facets.Coefficient:
                case Facets.Volume:
                case Facets.Inertia:
                    return unit.GetValue(input, group);
            }
            return UNABLE_TO_INTERPRET;
        }

        /// <summary>
        /// Divides a base value by the unit's factor and by 10^multiplier; 0.3048 with kImpFtFmt
        /// gives 1. Lookup failures return the sentinel, as in the other conversions.
        /// </summary>
        public static double ConvertToUser(double value, UnitsType type, Tens multiplier = Tens.Zero)
        {
            if (UnitGroups.Count == 0)
            {
                // Initialize the Unit Groups. This only runs once. 
                InitUnitGroups();
            }

            UnitGroup group = GetUnitGroup(type);
            if (group == null)
            {
                return UNABLE_TO_INTERPRET;
            }
            Unit unit = group.GetUnit(type);
            if (unit == null)
            {
                return UNABLE_TO_INTERPRET;
            }
            switch (group.identifier)
            {
				case Facets.Angle:
				case Facets.Percentage:
				case Facets.Force:
                case Facets.ForceMoment:
                case Facets.ForcePerLinear:
                case Facets.ForcePerSquare:
                case Facets.LOver:
                case Facets.Duration:
                case Facets.Length:
                case Facets.Speed:
                case Facets.Density:
                case Facets.Stiffness:
                case Facets.Coefficient:
                case Facets.Volume:
                case Facets.Inertia:
                    return unit.ConvertToUser(value, multiplier);
            }
            return UNABLE_TO_INTERPRET;
        }


        /// <summary>
        /// Multiplies a value in the unit of type by its factor, so 3 with kkNFmt returns 3000.
        /// </summary>
        public static double ConvertToBase(double input, UnitsType type)
        {
            if (UnitGroups.Count == 0)
            {
                // Initialize the Unit Groups. This only runs once. 
                InitUnitGroups();
            }

            UnitGroup group = GetUnitGroup(type);
            if (group == null)
            {
                return UNABLE_TO_INTERPRET;
            }
            Unit unit = group.GetUnit(type);
            if (unit == null)
            {
                return UNABLE_TO_INTERPRET;
            }
            switch (group.identifier)
            {
                case Facets.Angle:
                case Facets.Percentage:
                case Facets.Force:
                case Facets.ForceMoment:
                case Facets.ForcePerLinear:
                case Facets.ForcePerSquare:
                case Facets.LOver:
                case Facets.Duration:
                case Facets.Length:
                case Facets.Speed:
                case Facets.Density:
                case Facets.Stiffness:
                case Facets.Coefficient:
                case Facets.Volume:
                case Facets.Inertia:
                    return unit.ConvertToBase(input);
            }
            return UNABLE_TO_INTERPRET;
        }

        /// <summary>
        /// Registers every group and unit. Where a group has a unit with factor 1.0, that unit is
        /// the base its values are stored in, such as meters for lengths and newtons for forces;
        /// every other factor is that unit's size in the base. Types never registered here, such as
        /// kBoolean, kString or kNoType, find no group, so the public methods return null or the
        /// sentinel for them.
        /// </summary>
        static void InitUnitGroups()
        {
            // Lengths use UnitGroupLength; every other group is a plain UnitGroup tagged with its
            // Facets value.
            UnitGroupLength lengths = new UnitGroupLength();
            lengths.AddUnit(UnitsType.kBCCalcFmt, TD_FEET, "", 2, "FIS", "ft");
            lengths.AddUnit(UnitsType.kImpFtFmt, TD_FEET, new List<string> { "'", "ft" }, 2, "FD", "ft");
            lengths.AddUnit(UnitsType.kArchiFmt, TD_FEET, "", 2, "FIF", "ft");
            lengths.AddUnit(UnitsType.kImpFtWInchesFmt, TD_FEET, "", 2, "FID", "ft");

            lengths.AddUnit(UnitsType.kBCCalcInchesFmt, TD_INCHES, "", 2, "IS", "in");
            lengths.AddUnit(UnitsType.kInchesFractionFmt, TD_INCHES, "\"", 2, "IF", "in");
            lengths.AddUnit(UnitsType.kInchesFmt, TD_INCHES, new List<string> { "\"", "in" }, 2, "ID", "in");

            lengths.AddUnit(UnitsType.kMetersFmt, 1.0, "m");
            lengths.AddUnit(UnitsType.kCmFmt, TD_CENTIMETERS, "cm");
            lengths.AddUnit(UnitsType.kMmFmt, TD_MILLIMETERS, "mm");
            lengths.AddUnit(UnitsType.kMetersWSuffixFmt, 1.0, "m", 9);
            lengths.AddUnit(UnitsType.kCmWSuffixFmt, TD_CENTIMETERS, "cm", 9);
            lengths.AddUnit(UnitsType.kMmWSuffixFmt, TD_MILLIMETERS, "mm", 9);

            lengths.AddUnit(UnitsType.kInchesWSuffixFmt, TD_INCHES, "\"", 11);

            UnitGroups.Add(lengths);

            UnitGroup forces = new UnitGroup(Facets.Force);
            forces.AddUnit(UnitsType.kLBSFmt, N_PER_LB, new List<string> { "lbs", "#", "lb", "pounds", "pound" });
            forces.AddUnit(UnitsType.kLBSWSuffixFmt, N_PER_LB, new List<string> { "lbs", "#", "lb", "pounds", "pound" }, 9);
            forces.AddUnit(UnitsType.kNFmt, 1.0, "N");
            forces.AddUnit(UnitsType.kkNFmt, 1000.0, "kN");
            // A kilogram-force is 9.80665 N, so 2 kg converts to 19.6133 N.
            forces.AddUnit(UnitsType.kKgFmt, 9.80665, "kg");
            UnitGroups.Add(forces);

            UnitGroup forcemoments = new UnitGroup(Facets.ForceMoment);


            forcemoments.AddUnit(UnitsType.kFtLbsFmt, TD_FORCEPOUNDS, new List<string> { "ft-lbs", "ftlbs", "ft.lbs" });
            forcemoments.AddUnit(UnitsType.kFtLbsWSuffixFmt, TD_FORCEPOUNDS, new List<string> { "ft-lbs", "ftlbs", "ft.lbs" }, 9);
            forcemoments.AddUnit(UnitsType.kNmFmt, 1.0, new List<string> { "N-m", "Nm", "N.m" });
            forcemoments.AddUnit(UnitsType.kkNmFmt, 1000.0, new List<string> { "kN-m", "kNm", "kN.m" });
            forcemoments.AddUnit(UnitsType.kNmmFmt, TD_MILLIMETERS, new List<string> { "N-mm", "Nmm", "N.mm" });
            forcemoments.AddUnit(UnitsType.kKgmFmt, 9.80665, new List<string> { "kg-m", "kgm", "kg.m" });
            // kg-cm is a hundredth of kg-m: 9.80665 × 0.01 = 0.0980665.
            forcemoments.AddUnit(UnitsType.kKgCmWSuffixFmt, 0.0980665, new List<string> { "kg-cm", "kgcm", "kg.cm" }, 1);
            // The rotational stiffnesses (a moment per radian; the radian has no dimension): kN-m and
            // kip-ft (1000 ft-lbs) per radian.
            forcemoments.AddUnit(UnitsType.KiloNewtonMeterPerRadian, 1000.0, new List<string> { "kN-m/rad", "kNm/rad", "kN.m/rad" });
            // 1000 × 1.35582 gives about 1355.82 base units per kip-ft.
            forcemoments.AddUnit(UnitsType.KipFeetPerRadian, 1000.0 * TD_FORCEPOUNDS, new List<string> { "kip-ft/rad", "kipft/rad", "kip.ft/rad" });

            UnitGroups.Add(forcemoments);

            UnitGroup perlinears = new UnitGroup(Facets.ForcePerLinear);
            perlinears.AddUnit(UnitsType.kPLFFmt, TD_PLF, "lb/ft");
            perlinears.AddUnit(UnitsType.kPLFWSuffixFmt, TD_PLF, "lb/ft", 9);
            // Twelve times TD_PLF: 14.5939 × 12 ≈ 175.126 N/m per lb/in.
            perlinears.AddUnit(UnitsType.kPLIFmt, 175.12633895874023, "lb/in");
            perlinears.AddUnit(UnitsType.kNpermFmt, 1.0, "N/m");
            perlinears.AddUnit(UnitsType.kkNpermFmt, 1000.0, "kN/m");
            perlinears.AddUnit(UnitsType.kNpmmFmt, 1000.0, "N/mm");
            perlinears.AddUnit(UnitsType.kKgpMFmt, 9.80665, "kg/m");
            UnitGroups.Add(perlinears);

            UnitGroup persquares = new UnitGroup(Facets.ForcePerSquare);
            persquares.AddUnit(UnitsType.kPSFFmt, TD_PSF, new List<string> { "lb/ft²", "psf", "lb/ft2", "lb/ft^2" });
            persquares.AddUnit(UnitsType.kPSFWSuffixFmt, TD_PSF, new List<string> { "lb/ft²", "psf", "lb/ft2", "lb/ft^2" }, 9);
            // psi is 144 × TD_PSF (47.8803 × 144 ≈ 6894.76 Pa); Ksi is 1000 psi and Ksf is 1000 ×
            // TD_PSF.
            persquares.AddUnit(UnitsType.kPSIFmt, 6894.758605957031, "psi");
            persquares.AddUnit(UnitsType.kPSIWSuffixFmt, 6894.758605957031, "psi", 9);
            persquares.AddUnit(UnitsType.kKsiFmt, 6.894758605957031e+06, "Ksi");
            persquares.AddUnit(UnitsType.kKsfFmt, 47880.26809692383, "Ksf");
            persquares.AddUnit(UnitsType.kPascalsFmt, 1.0, "Pa");
            persquares.AddUnit(UnitsType.kkPaFmt, 1000.0, "kPa");
            persquares.AddUnit(UnitsType.kMPaFmt, 1000000.0, "MPa");
            persquares.AddUnit(UnitsType.kNpM2Fmt, 1.0, new List<string> { "N/m²", "N/m2", "N/m^2" });
            persquares.AddUnit(UnitsType.kkNpM2Fmt, 1000.0, new List<string> { "kN/m²", "kN/m2", "kN/m^2" });
            persquares.AddUnit(UnitsType.kNpmm2Fmt, 1000000.0, new List<string> { "N/mm²", "N/mm2", "N/mm^2" });
            persquares.AddUnit(UnitsType.kKgpM2Fmt, 9.80665, new List<string> { "kg/m²", "kg/m2", "kg/m^2" });
            UnitGroups.Add(persquares);

            UnitGroup angles = new UnitGroup(Facets.Angle);
            // The degree factor is 1/TD_DEGREE, so degree values are stored in radians: 180
            // converts to 3.1416.
            angles.AddUnit(UnitsType.kDegrees, 1/ TD_DEGREE, "°", 2);
            angles.AddUnit(UnitsType.kRiseOver10, 10.0, "/10", 10);
            angles.AddUnit(UnitsType.kRiseOver12, 12.0, "/12", 2);
            UnitGroups.Add(angles);

            UnitGroup lovers = new UnitGroup(Facets.LOver);
            lovers.AddUnit(UnitsType.kLOverFmt, 1.0, "L/", 4);
            UnitGroups.Add(lovers);

            UnitGroup speeds = new UnitGroup(Facets.Speed);
            // Speeds are stored in mph; 100 kph converts to base as 100 × 0.62137 ≈ 62.14.
            speeds.AddUnit(UnitsType.kMilePerHour, 1.0, "mph");
            speeds.AddUnit(UnitsType.kkmPerHour, 0.6213711922373338, "kph");
            UnitGroups.Add(speeds);


            UnitGroup density = new UnitGroup(Facets.Density);
            // lb/ft³ in N/m³ is TD_POUNDS / TD_FEET³ = 4.44822 / 0.0283168 ≈ 157.09, and lb/in³ is
            // 1728 times that; kN/m³ at 1000 puts the base in N/m³.
            density.AddUnit(UnitsType.kLbspft3Fmt, 157.08749375631177, new List<string> { "lb/ft³", "lb/ft3", "lb/ft^3" });
            density.AddUnit(UnitsType.kLbspin3Fmt, 271447.18921090674, new List<string> { "lb/in³", "lb/in3", "lb/in^3" });
            density.AddUnit(UnitsType.kkNpM3Fmt, 1000.0, new List<string> { "kN/m³", "kN/m3", "kN/m^3" }); // kPa / m 
            UnitGroups.Add(density);

            UnitGroup stiffness = new UnitGroup(Facets.Stiffness);
            // Stiffness is stored in N·m²: lb-in² is 4.44822 × 0.0254² ≈ 0.00287, and kN-mm² is
            // 1000 × 1e-6 = 0.001.
            stiffness.AddUnit(UnitsType.kLbsIn2Fmt, 0.0028698146573014637, new List<string> { "lb-in²", "lb-in2", "lb-in^2" });
            stiffness.AddUnit(UnitsType.kkNmm2Fmt, 0.001, new List<string> { "kN-mm²", "kN-mm2", "kN-mm^2" });
            UnitGroups.Add(stiffness);

			UnitGroup inertia = new UnitGroup(Facets.Inertia);
			string superscript4 = "⁴";
			// Factors are powers of the length factors, so 1 in⁴ is stored as 0.0254⁴ ≈ 4.162e-7
			// m⁴.
			inertia.AddUnit(UnitsType.kInch4Fmt, Math.Pow(TD_INCHES, 4), new List<string> { $"in{superscript4}", "in^4", "in4" });
			inertia.AddUnit(UnitsType.kFeet4Fmt, Math.Pow(TD_FEET, 4), new List<string> { $"ft{superscript4}", "ft^4", "ft4" });
			inertia.AddUnit(UnitsType.kMm4Fmt, Math.Pow(TD_MILLIMETERS, 4), new List<string> { $"mm{superscript4}", "mm^4", "mm4" });
			inertia.AddUnit(UnitsType.kMeters4Fmt, 1.0, new List<string> { $"m{superscript4}", "m^4", "m4" });
			UnitGroups.Add(inertia);

			UnitGroup volume = new UnitGroup(Facets.Volume);
			volume.AddUnit(UnitsType.kInch3Fmt, Math.Pow(TD_INCHES, 3), new List<string> { "in³", "in3", "in^3" });
			volume.AddUnit(UnitsType.kFeet3Fmt, Math.Pow(TD_FEET, 3), new List<string> { "ft³", "ft3", "ft^3" });
			volume.AddUnit(UnitsType.kMm3Fmt, Math.Pow(TD_MILLIMETERS, 3), new List<string> { "mm³", "mm3", "mm^3" });
			volume.AddUnit(UnitsType.kMeters3Fmt, 1.0, new List<string> { "m³", "m3", "m^3" });
			UnitGroups.Add(volume);

			UnitGroup coefficient = new UnitGroup(Facets.Coefficient);
            coefficient.AddUnit(UnitsType.kCoefficient, 1.0, "", 0, "Decimal");
            UnitGroups.Add(coefficient);

            UnitGroup percentage = new UnitGroup(Facets.Percentage);
            percentage.AddUnit(UnitsType.kUnitaryFmt, 1.0, "", 0, "Decimal");
            // Percent uses the 0.01 factor, so ConvertToBase(25) gives 0.25, and 0.25 displays as
            // 25.
            percentage.AddUnit(UnitsType.kPercentageFmt, TD_CENTIMETERS, "%", 3);
            UnitGroups.Add(percentage);

            UnitGroup durations = new UnitGroup(Facets.Duration);
            // ConvertToBase(1.5, kDurationCAFmt) returns 150, while kDurationUSFmt passes values
            // through unchanged.
            durations.AddUnit(UnitsType.kDurationUSFmt, 1.0, "%", 3);
            durations.AddUnit(UnitsType.kDurationCAFmt, 100.0, "", 0, "Decimal");
            UnitGroups.Add(durations);
        }

        /// <summary>
        /// Finds the group first, then the unit inside it; returns null if either is missing.
        /// </summary>
        static Unit GetUnit(UnitsType nType)
        {
            UnitGroup gr = GetUnitGroup(nType);
            if (gr == null)
            {
                return null;
            }
            return gr.GetUnit(nType);
        }

        /// <summary>
        /// Returns the first group, in the order InitUnitGroups added them, that has a unit with
        /// this identifier, or null; a type registered in two groups would always resolve to the
        /// earlier group.
        /// </summary>
        static UnitGroup GetUnitGroup(UnitsType nType)
        {
            return UnitGroups.FirstOrDefault(x => x.units.Any(y => y.identifier == nType));
        }


    }
    /// <summary>
    /// One unit of a group: its identifier, its factor to the group's base, the suffixes it accepts
    /// and a flag byte whose bits control output and listing.
    /// </summary>
    class Unit
    {
        /// <summary>
        /// Flag bits, combined with OR: Mandatory shows the suffix even when it isn't asked for,
        /// Gapless drops the space before it, Prefix puts it in front of the number, and Omitted
        /// hides the unit from GetUnitList; Standard sets none.
        /// </summary>
        internal const byte Standard = 0;
        internal const byte Mandatory = 1;
        internal const byte Gapless = 2;
        internal const byte Prefix = 4;
        internal const byte Omitted = 8;
        internal BCUnitTool.UnitsType identifier;
        string nameTitle;
        string nameContext;
        /// <summary>
        /// ConvertToBase multiplies by this and ConvertToUser divides by it, so a zero factor turns
        /// every displayed value into infinity or NaN.
        /// </summary>
        protected double factor;
        /// <summary>
        /// Only the first entry is used for output, as the default in RemoveSuffix and as the
        /// fallback name.
        /// </summary>
        internal List<string> suffixes;
        internal byte suffixflag;
        
        internal Unit(BCUnitTool.UnitsType id, double fact, byte flag)
        {
            identifier = id;
            factor = fact;
            suffixflag = flag;
            suffixes = new List<string>();
        }

        internal void SetNames(string nameTitle, string nameContext)
        {
            this.nameTitle = nameTitle;
            this.nameContext = nameContext;
            return;
        }

        internal void AddSuffix(string suffix)
        {
            suffixes.Add(suffix);
        }

        /// <summary>
        /// Output path: convert to the user unit, format the number, then attach the suffix. For
        /// example, 2.5 m as kCmFmt at precision 1 becomes 250.0, which is trimmed to "250" and
        /// then suffixed.
        /// </summary>
        internal string GetString(double input, int nPrecision, bool bSuffix, bool bTrimTrailingZeros, BCUnitTool.Tens multiplier)
        {
            double Dresult = ConvertToUser(input, multiplier);
            string result = Format(Dresult, nPrecision, bTrimTrailingZeros);
            return AddSuffix(result, bSuffix, multiplier);
        }

        /// <summary>
        /// 2.5 m in kCmFmt is 2.5 / 0.01 = 250, and with Kilo 250 / 10³ = 0.25.
        /// </summary>
        internal virtual double ConvertToUser(double input, BCUnitTool.Tens multiplier)
        {
            return (input / factor) / Math.Pow(10, (int)multiplier);
        }

        /// <summary>
        /// Rounds half away from zero before fixed-point formatting in the invariant culture, so
        /// the decimal mark is always '.'. Trimming runs only when there are decimals: at precision
        /// 2, 3.50 becomes "3.5" and 3.00 becomes "3", while at precision 0 "100" keeps its zeros.
        /// </summary>
        protected virtual string Format(double value, int nPrecision, bool bTrimTrailingZeros)
        {
            double result = Math.Round(value, nPrecision, MidpointRounding.AwayFromZero);
            string sRes = result.ToString("F" + nPrecision.ToString(), CultureInfo.InvariantCulture);
            if ((nPrecision > 0) & bTrimTrailingZeros)
            {
                sRes = sRes.TrimEnd('0');
                sRes = sRes.TrimEnd('.');
            }
            return sRes;
        }

        /// <summary>
        /// A space is always put before any multiplier text, which sits between the number and the
        /// suffix; the space before a non-empty suffix is dropped only for Gapless. Prefix units
        /// take the suffix in front with no space and no multiplier text.
        /// </summary>
        private string AddSuffix(string result, bool bSuffix, BCUnitTool.Tens multiplier)
        {
            //Ignore bSuffix if descriptor is mandatory
            if (!bSuffix && ((suffixflag & Mandatory) == 0))
            {
                return result;
            }
            string suffix = suffixes.ElementAt(0);
            string space = ((suffixflag & Gapless) == 0) ? " " : "";
            if ((suffixflag & Prefix) != 0)
            {
                result = suffix + result;
            }
            else
            {
                if (!string.IsNullOrEmpty(suffix))
                {
                    // Allow for no suffix
                    suffix = space + suffix;
                }
                if (multiplier != BCUnitTool.Tens.Zero)
                {
                    suffix = " " + UnitMultiplier.GetString(multiplier) + suffix;
                }
                result += suffix;

            }
            return result;
        }

        /// <summary>
        /// Input path, the reverse of GetString. Whitespace and a leading '=' go first, then the
        /// group returns the unit that reads the text, and UnitMultiplier takes its part. Both work
        /// on input by reference, so each step sees what the one before left. The returned unit,
        /// rather than this one, parses and converts the number, and the multiplier is applied to
        /// the base value.
        /// </summary>
        internal double GetValue(string input, UnitGroup group)
        {
            input = input.Trim();
            input = input.TrimStart('=');
            Unit unit = group.GetUnit(ref input, this);
            if (!UnitMultiplier.GetMultiplier(ref input, out double multiplier))
            {
                return BCUnitTool.UNABLE_TO_INTERPRET;
            }
            if (!unit.Parse(input, out double value))
            {
                return BCUnitTool.UNABLE_TO_INTERPRET;
            }
            // Scaling after the conversion matches scaling before it, because Unit.ConvertToBase
            // is a single multiplication.
            value = unit.ConvertToBase(value) * multiplier; 
            return value;
        }

        /// <summary>
        /// Cuts the last suffix.Length characters and trims the rest. The cut is kept, and true
        /// returned, only if the remainder ends in a digit or a character UnitMultiplier.IsDigit
        /// accepts; "12 mm" with "mm" becomes "12". Without a suffix argument the first registered
        /// suffix is used.
        /// </summary>
        internal bool RemoveSuffix(ref string input, string suffix = null)
        {
            if (suffix == null)
            {
				suffix = suffixes.ElementAt(0);
            }
            int removeLength = suffix.Length;
            string result = input.Remove(input.Length - removeLength, removeLength).Trim();
            char last = result.Last();
            if (Char.IsDigit(last) || UnitMultiplier.IsDigit(last))
            {
                input = result;
                return true;
            }
            return false;
        }

        /// <summary>
        /// NumberStyles.Number allows white space around the number, a leading or trailing sign, a
        /// decimal point and thousands separators, but no exponent, so "1,250.5" reads as 1250.5
        /// and "1e3" fails.
        /// </summary>
        protected virtual bool Parse(string input, out double value)
        {
            return Double.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
        }

        internal virtual double ConvertToBase(double value)
        {
            return value * factor;
        }

        /// <summary>
        /// Uses the title, else the first suffix; the multiplier text goes in front, followed by a
        /// space unless the unit is Gapless.
        /// </summary>
        internal string GetUnitString(BCUnitTool.Tens multiplier)
        {
            string result = (nameTitle.Length > 0) ? nameTitle : suffixes.First();
            
            if (multiplier != BCUnitTool.Tens.Zero)
            {
                string space = ((suffixflag & Gapless) == 0) ? " " : "";
                result = UnitMultiplier.GetString(multiplier) + space + result;
            }
            return result;
        }

        /// <summary>
        /// Falls back to the first suffix when the context name is empty.
        /// </summary>
        internal string GetUnitNameContext()
        {
            if (nameContext.Length == 0)
            {
                return suffixes.First();
            }
            return nameContext;
        }

    }
    /// <summary>
    /// Adds helpers that format and parse binary fractions, and inherits factor conversion and
    /// decimal formatting from Unit.
    /// </summary>
    class UnitFormatInchFraction : Unit
    {

        internal UnitFormatInchFraction(BCUnitTool.UnitsType id, double fact, byte flag) : base (id, fact, flag)
        {
        }

        /// <summary>
        /// nPrecision sets the finest denominator, 2^nPrecision; the fraction is rounded to that
        /// step and reduced by halving. At precision 4, 2.40625 gives 16 × 0.40625 = 6.5, which
        /// rounds to 7 for "2-7/16", while 0.5 gives 8/16, halved down to "1/2" with no whole part.
        /// </summary>
        protected string FormatInchFraction(double value, int nPrecision)
        {
            // Works on the magnitude and restores the minus sign at the end, so negative values
            // round the same way as positive ones.
            bool negative = (value < 0.0);
            if (negative)
            {
                value = Math.Abs(value);
            }

            int WholePart = (int)Math.Floor(value);
            int denSize = 1 << nPrecision;
            int FractionalPart = (int)Math.Round(denSize * (value - WholePart), MidpointRounding.AwayFromZero);
            // A fraction that rounds up to a full step carries into the whole part: 3.99 at
            // precision 3 is 7.92/8, which rounds to 8/8, so the result is "4".
            if (FractionalPart == denSize)
            {
                FractionalPart = 0;
                WholePart++;
            }
            while ((FractionalPart % 2 == 0) && (FractionalPart > 0))
            {
                FractionalPart /= 2;
                denSize /= 2;

            }
            String result = "";
            // The whole part is written when it is non-zero or when it is the only part, so 0
            // prints as "0".
            if ((WholePart != 0) || (FractionalPart == 0))
            {
                result += base.Format(WholePart, 0, false);
            }
            if (FractionalPart != 0)
            {
                if (result.Length > 0)
                {
                    result += "-";
                }
                result += base.Format(FractionalPart, 0, false);
                result += "/";
                result += base.Format(denSize, 0, false);
            }

            if (negative)
            {
                result = "-" + result;
            }

            return result;
        }

        /// <summary>
        /// Reads only a plain "a/b" pair. Exactly one '/' is required, both sides must parse with
        /// Unit.Parse and the denominator must be non-zero; otherwise false is returned with value
        /// left at the sentinel. "3/8" gives 0.375, while in "1-3/8" the first part "1-3" goes to
        /// Parse as a whole.
        /// </summary>
        protected bool ParseFraction(string input, out double value)
        {
            value = BCUnitTool.UNABLE_TO_INTERPRET;
            string[] splits = input.Split('/');
            if (splits.Count() != 2)
            {
                return false;
            }
            double numerator = 0;
            double denominator = 0;
            if (!base.Parse(splits.ElementAt(0), out numerator))
            {
                return false;
            }
            if (!base.Parse(splits.ElementAt(1), out denominator))
            {
                return false;
            }
            if (denominator == 0)
            {
                return false;
            }
            value = numerator / denominator;
            return true;
        }

    }

}
