using System.Linq;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Foundation.Units;

namespace Daldaren.Shared
{
    /// <summary>
    /// Contains functionality that allows users to translate from one unit format to another.
    /// </summary>
    internal static class UnitsTranslator
    {
        /// <summary>
        /// Converts the <see cref="LengthUnits">infrastructure length unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.LengthMeasurementUnit">TrussWorks</see> length unit format enumeration.
        /// </summary>
        /// <param name="lengthUnits"> The length unit format that shall be translated.</param>
        /// <returns> The translated length unit format.</returns>
        internal static LormeNix.Foundation.Units.LengthMeasurementUnit ToInfrastructureUnits(this Units.LengthUnits lengthUnits)
        {
            switch (lengthUnits)
            {
                case Units.LengthUnits.CM: return LormeNix.Foundation.Units.LengthMeasurementUnit.Centimeter;
                case Units.LengthUnits.Feet: return LormeNix.Foundation.Units.LengthMeasurementUnit.Feet;
                // FID, FIF and FIS all translate to plain Feet. What tells these feet-inch styles
                // apart is the format id from ToInfrastructureUnitFormatId, so callers need both
                // results to show a length the intended way.
                case Units.LengthUnits.FID: return LormeNix.Foundation.Units.LengthMeasurementUnit.Feet;
                // IF translates to Inches rather than Feet, unlike the other composite styles. It
                // has no case in ToInfrastructureUnitFormatId, so it is shown with
                // "StandardValue".
                case Units.LengthUnits.IF: return LormeNix.Foundation.Units.LengthMeasurementUnit.Inches;
                case Units.LengthUnits.FIF: return LormeNix.Foundation.Units.LengthMeasurementUnit.Feet;
                case Units.LengthUnits.FIS: return LormeNix.Foundation.Units.LengthMeasurementUnit.Feet;
                case Units.LengthUnits.Inches: return LormeNix.Foundation.Units.LengthMeasurementUnit.Inches;
                case Units.LengthUnits.KM: return LormeNix.Foundation.Units.LengthMeasurementUnit.Kilometer;
                case Units.LengthUnits.Meters: return LormeNix.Foundation.Units.LengthMeasurementUnit.Meters;
                case Units.LengthUnits.Mile: return LormeNix.Foundation.Units.LengthMeasurementUnit.Mile;
                case Units.LengthUnits.MM: return LormeNix.Foundation.Units.LengthMeasurementUnit.Millimeter;
                default:
                    break;
            }
            // Units without a case, and integers cast to the enum outside its defined values, end
            // up as Feet without any error being raised. Adding a length unit to the source enum
            // without a case here gives Feet.
            return LormeNix.Foundation.Units.LengthMeasurementUnit.Feet;
        }

        /// <summary>
        /// Gets the <see cref="lengthUnits"/> display format string identifier in Infrastructure value convert.
        /// </summary>
        /// <param name="lengthUnits"> The length unit format that shall be translated.</param>
        /// <returns> The display format string identifier.</returns>
        internal static string ToInfrastructureUnitFormatId(this Units.LengthUnits lengthUnits)
        {
            // This chooses only how a length is written; the unit itself comes from
            // ToInfrastructureUnits. The id strings must match names known to the measurement
            // library's value conversion, so changing them changes the displayed text.
            switch (lengthUnits)
            {
                // Feet and Inches share one symbol-style format; the unit returned alongside
                // decides which symbol appears.
                case Units.LengthUnits.Feet:
                case Units.LengthUnits.Inches:
                    return "StandardSymbol";
                case Units.LengthUnits.FID:
                    return "FID";
                case Units.LengthUnits.FIF:
                    return "TickFIFraction";
                case Units.LengthUnits.FIS:
                    // The result depends on the shared factory's current DisplayFormatOptions as
                    // well as the argument, so the same FIS value can give different format ids at
                    // different times. Only Trimmed selects the variant without a zero prefix;
                    // every other option value gives "DashedFIS".
                    return UnitsFactory.DefaultInstance.DisplayFormatOptions == Units.FormatOptions.Trimmed ? "DashedFISNoZeroPrefix" : "DashedFIS";
                default:
                    break;
            }
            // Metric units, IF, and any unit without a case are shown as a plain value with
            // "StandardValue".
            return "StandardValue";
        }

        /// <summary>
        /// Converts the <see cref="ForceUnits">infrastructure force unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.ForceMeasurementUnit">TrussWorks</see> force unit format enumeration.
        /// </summary>
        /// <param name="forceUnits"> The force unit format that shall be translated.</param>
        /// <returns> The translated force unit format.</returns>
        internal static LormeNix.Foundation.Units.ForceMeasurementUnit ToInfrastructureUnits(this Units.ForceUnits forceUnits)
        {
            // Only four force units are mapped. Anything else, including out-of-range values, is
            // treated as pounds.
            switch (forceUnits)
            {
                case Units.ForceUnits.kg: return LormeNix.Foundation.Units.ForceMeasurementUnit.Kilogram;
                // The source enum spells kN in lower case; the library name is kN, so mapping by
                // name text would not work.
                case Units.ForceUnits.kn: return LormeNix.Foundation.Units.ForceMeasurementUnit.KiloNewton;
                case Units.ForceUnits.lb: return LormeNix.Foundation.Units.ForceMeasurementUnit.Pound;
                case Units.ForceUnits.n: return LormeNix.Foundation.Units.ForceMeasurementUnit.Newton;
                default:
                    break;
            }
            return LormeNix.Foundation.Units.ForceMeasurementUnit.Pound;
        }

        /// <summary>
        /// Converts the <see cref="PressureUnits">infrastructure pressure unit format enumeration</see> to the <see cref="Units.PressureMeasurementUnit">TrussWorks</see> pressure unit format enumeration.
        /// </summary>
        /// <param name="pressureUnits"> The pressure unit format that shall be translated.</param>
        /// <returns> The translated pressure unit format.</returns>
        internal static LormeNix.Foundation.Units.PressureMeasurementUnit ToInfrastructureUnits(this Units.PressureUnits pressureUnits)
        {
            // Several source units collapse onto one target here. Because of that, translating
            // back from the library unit cannot always recover the original choice.
            switch (pressureUnits)
            {
                case Units.PressureUnits.kg_cm2: return LormeNix.Foundation.Units.PressureMeasurementUnit.KilogramPerCentimeterSquare;
                case Units.PressureUnits.kg_m2: return LormeNix.Foundation.Units.PressureMeasurementUnit.KilogramPerMeterSquare;
                case Units.PressureUnits.kN_m2: return LormeNix.Foundation.Units.PressureMeasurementUnit.KiloNewtonPerMeterSquare;
                case Units.PressureUnits.kPa: return LormeNix.Foundation.Units.PressureMeasurementUnit.KiloPascal;
                case Units.PressureUnits.lb_ft2: return LormeNix.Foundation.Units.PressureMeasurementUnit.PoundsPerSquareFeet;
                case Units.PressureUnits.lb_in2: return LormeNix.Foundation.Units.PressureMeasurementUnit.PoundsPerSquareInch;
                case Units.PressureUnits.N_cm2: return LormeNix.Foundation.Units.PressureMeasurementUnit.NewtonsPerCentimeterSquare;
                // Pa shares the N_m2 result because one pascal is one newton per square metre, so
                // a value of 250 Pa stays 250 in N_m2 with no scaling.
                case Units.PressureUnits.Pa:
                case Units.PressureUnits.N_m2: return LormeNix.Foundation.Units.PressureMeasurementUnit.Pascal;
                case Units.PressureUnits.N_mm2: return LormeNix.Foundation.Units.PressureMeasurementUnit.NewtonPerMillimeterSquare;
                default:
                    break;
            }
            return LormeNix.Foundation.Units.PressureMeasurementUnit.Pascal;
        }

        /// <summary>
        /// Converts the <see cref="DensityUnits">infrastructure density unit format enumeration</see> to the <see cref="Units.DensityMeasurementUnit">TrussWorks</see> density unit format enumeration.
        /// </summary>
        /// <param name="densityUnits"> The density unit format that shall be translated.</param>
        /// <returns> The translated density unit format.</returns>
        internal static LormeNix.Foundation.Units.DensityMeasurementUnit ToInfrastructureUnits(this Units.DensityUnits densityUnits)
        {
            // Unmatched density units default to lb_ft3, so a metric density unit without a case
            // would be read as imperial.
            switch (densityUnits)
            {
                case Units.DensityUnits.kg_m3: return LormeNix.Foundation.Units.DensityMeasurementUnit.KilogramPerMeterCube;
                case Units.DensityUnits.kn_m3: return LormeNix.Foundation.Units.DensityMeasurementUnit.KiloNewtonPerMeterCube;
                case Units.DensityUnits.lb_ft3: return LormeNix.Foundation.Units.DensityMeasurementUnit.PoundsPerFeetCube;
                case Units.DensityUnits.lb_in3: return LormeNix.Foundation.Units.DensityMeasurementUnit.PoundsPerInchCube;
                // The source n_mm3 is named N_mm3 in the library; only the letter case differs.
                case Units.DensityUnits.n_mm3: return LormeNix.Foundation.Units.DensityMeasurementUnit.NewtonPerMillimeterCube;
                default:
                    break;
            }
            return LormeNix.Foundation.Units.DensityMeasurementUnit.PoundsPerFeetCube;
        }

        /// <summary>
        /// Converts the <see cref="PressureUnits">infrastructure pressure unit format enumeration</see> to the <see cref="MassPerAreaMeasurementUnit">TrussWorks</see> pressure unit format enumeration.
        /// </summary>
        /// <param name="units"> The pressure unit format that shall be translated.</param>
        /// <returns> The translated pressure unit format.</returns>
        internal static LormeNix.Foundation.Units.MassPerAreaMeasurementUnit ToInfrastructureMassPerAreaUnits(this Units.PressureUnits units)
        {
            // This reuses the pressure enum as a mass-per-area selector. It must stay in step with
            // the pressure translation above wherever both translate the same setting.
            switch (units)
            {
                case Units.PressureUnits.kg_cm2: return MassPerAreaMeasurementUnit.KilogramPerCentimeterSquare;
                case Units.PressureUnits.kg_m2: return MassPerAreaMeasurementUnit.KilogramPerMeterSquare;
                case Units.PressureUnits.kN_m2: return MassPerAreaMeasurementUnit.KiloNewtonPerMeterSquare;
                case Units.PressureUnits.kPa: return MassPerAreaMeasurementUnit.KiloPascal;
                case Units.PressureUnits.lb_ft2: return MassPerAreaMeasurementUnit.PoundsPerSquareFeet;
                case Units.PressureUnits.lb_in2: return MassPerAreaMeasurementUnit.PoundsPerSquareInch;
                case Units.PressureUnits.N_cm2: return MassPerAreaMeasurementUnit.NewtonsPerCentimeterSquare;
                case Units.PressureUnits.N_mm2: return MassPerAreaMeasurementUnit.NewtonPerMillimeterSquare;
                // Here Pa keeps its own target, unlike the pressure translation, which folds Pa
                // into N_m2. N_m2 has no case in this switch, so it takes the lb_ft2 default
                // below.
                case Units.PressureUnits.Pa: return MassPerAreaMeasurementUnit.Pascal;
                default:
                    break;
            }
            // Any unit with no case here, including N_m2 and values cast from integers outside the
            // enum, comes back as lb_ft2.
            return MassPerAreaMeasurementUnit.PoundsPerSquareFeet;
        }

        /// <summary>
        /// Converts the <see cref="ForcePerUnitLengthUnits">infrastructure force per unit length unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.LineLoadMeasurementUnit">TrussWorks</see> force per unit length unit format enumeration.
        /// </summary>
        /// <param name="lineLoadUnits"> The force per unit length unit format that shall be translated.</param>
        /// <returns> The translated force per unit length unit format.</returns>
        internal static LormeNix.Foundation.Units.LineLoadMeasurementUnit ToInfrastructureUnits(this Units.ForcePerUnitLengthUnits lineLoadUnits)
        {
            // kip_in is listed here but kip_ft is not, so no pressure setting can select kip_ft
            // directly.
            switch (lineLoadUnits)
            {
                case Units.ForcePerUnitLengthUnits.kg_cm: return LormeNix.Foundation.Units.LineLoadMeasurementUnit.KilogramsPerCentimeter;
                case Units.ForcePerUnitLengthUnits.kg_m: return LormeNix.Foundation.Units.LineLoadMeasurementUnit.KilogramsPerMeter;
                case Units.ForcePerUnitLengthUnits.kN_m: return LormeNix.Foundation.Units.LineLoadMeasurementUnit.KiloNewtonsPerMeter;
                case Units.ForcePerUnitLengthUnits.lb_ft: return LormeNix.Foundation.Units.LineLoadMeasurementUnit.PoundsPerFoot;
                case Units.ForcePerUnitLengthUnits.lb_in: return LormeNix.Foundation.Units.LineLoadMeasurementUnit.PoundsPerInch;
                case Units.ForcePerUnitLengthUnits.kip_in: return LormeNix.Foundation.Units.LineLoadMeasurementUnit.KipsPerInch;
                case Units.ForcePerUnitLengthUnits.N_cm: return LormeNix.Foundation.Units.LineLoadMeasurementUnit.NewtonsPerCentimeter;
                case Units.ForcePerUnitLengthUnits.N_m: return LormeNix.Foundation.Units.LineLoadMeasurementUnit.NewtonsPerMeter;
                case Units.ForcePerUnitLengthUnits.kN_mm: return LormeNix.Foundation.Units.LineLoadMeasurementUnit.KiloNewtonsPerMillimeter;
                default:
                    break;
            }
            // kip_ft is never returned by a case above, so it appears only for units without a
            // case or values outside the enum. A caller that gets kip_ft cannot tell which input
            // produced it.
            return LormeNix.Foundation.Units.LineLoadMeasurementUnit.KipsPerFoot;
        }

        /// <summary>
        /// Converts the <see cref="ForcePerUnitLengthUnits">infrastructure force per unit length unit format enumeration</see> to the <see cref="MassPerLengthMeasurementUnit">TrussWorks</see> force per unit length unit format enumeration.
        /// </summary>
        /// <param name="lineLoadUnits"> The force per unit length unit format that shall be translated.</param>
        /// <returns> The translated force per unit length unit format.</returns>
        internal static LormeNix.Foundation.Units.MassPerLengthMeasurementUnit ToInfrastructureMassPerLengthUnits(this Units.ForcePerUnitLengthUnits lineLoadUnits)
        {
            switch (lineLoadUnits)
            {
                case Units.ForcePerUnitLengthUnits.kg_cm: return LormeNix.Foundation.Units.MassPerLengthMeasurementUnit.KilogramsPerCentimeter;
                case Units.ForcePerUnitLengthUnits.kg_m: return LormeNix.Foundation.Units.MassPerLengthMeasurementUnit.KilogramsPerMeter;
                case Units.ForcePerUnitLengthUnits.kN_m: return LormeNix.Foundation.Units.MassPerLengthMeasurementUnit.KiloNewtonsPerMeter;
                case Units.ForcePerUnitLengthUnits.lb_ft: return LormeNix.Foundation.Units.MassPerLengthMeasurementUnit.PoundsPerFoot;
                case Units.ForcePerUnitLengthUnits.lb_in: return LormeNix.Foundation.Units.MassPerLengthMeasurementUnit.PoundsPerInch;
                case Units.ForcePerUnitLengthUnits.N_cm: return LormeNix.Foundation.Units.MassPerLengthMeasurementUnit.NewtonsPerCentimeter;
                case Units.ForcePerUnitLengthUnits.N_m: return LormeNix.Foundation.Units.MassPerLengthMeasurementUnit.NewtonsPerMeter;
                case Units.ForcePerUnitLengthUnits.kN_mm: return LormeNix.Foundation.Units.MassPerLengthMeasurementUnit.NewtonsPerMillimeter;
                default:
                    break;
            }
            // kip_in has no case in this switch, unlike the line-load translation, so it falls
            // through to kip_ft here.
            return LormeNix.Foundation.Units.MassPerLengthMeasurementUnit.KipsPerFoot;
        }

        /// <summary>
        /// Converts the <see cref="MomentUnits">infrastructure moment unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.MomentMeasurementUnit">TrussWorks</see> moment unit format enumeration.
        /// </summary>
        /// <param name="momentUnits"> The moment unit format that shall be translated.</param>
        /// <returns> The translated moment unit format.</returns>
        internal static LormeNix.Foundation.Units.MomentMeasurementUnit ToInfrastructureUnits(this Units.MomentUnits momentUnits)
        {
            // Each moment unit maps to the library unit with the same name. Only the fallback
            // differs.
            switch (momentUnits)
            {
                case Units.MomentUnits.kgm: return LormeNix.Foundation.Units.MomentMeasurementUnit.KilogramMeter;
                case Units.MomentUnits.kNm: return LormeNix.Foundation.Units.MomentMeasurementUnit.KiloNewtonMeter;
                case Units.MomentUnits.lbft: return LormeNix.Foundation.Units.MomentMeasurementUnit.PoundsFeet;
                case Units.MomentUnits.lbin: return LormeNix.Foundation.Units.MomentMeasurementUnit.PoundsInch;
                case Units.MomentUnits.Nm: return LormeNix.Foundation.Units.MomentMeasurementUnit.NewtonMeter;
                case Units.MomentUnits.Nmm: return LormeNix.Foundation.Units.MomentMeasurementUnit.NewtonMillimeter;
                default:
                    break;
            }
            // The default kNmm is not returned by any case, so it comes only from moment units
            // without a case or from values outside the enum.
            return LormeNix.Foundation.Units.MomentMeasurementUnit.KiloNewtonMillimeter;
        }

        /// <summary>
        /// Converts the <see cref="AngleUnits">infrastructure angle unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.AngleMeasurementUnit">TrussWorks</see> angle unit format enumeration.
        /// </summary>
        /// <param name="angleUnits"> The angle unit format that shall be translated.</param>
        /// <returns> The translated angle unit format.</returns>
        internal static LormeNix.Foundation.Units.AngleMeasurementUnit ToInfrastructureUnits(this Units.AngleUnits angleUnits)
        {
            // Rise10 and Rise12 pass through unchanged, so the library interprets the slope.
            switch (angleUnits)
            {
                case Units.AngleUnits.Degrees: return LormeNix.Foundation.Units.AngleMeasurementUnit.Degrees;
                case Units.AngleUnits.Radians: return LormeNix.Foundation.Units.AngleMeasurementUnit.Radians;
                case Units.AngleUnits.Rise10: return LormeNix.Foundation.Units.AngleMeasurementUnit.PitchRiseOver10;
                case Units.AngleUnits.Rise12: return LormeNix.Foundation.Units.AngleMeasurementUnit.Pitch;
                default:
                    break;
            }
            // Unmatched angle units come back as Radians, not Degrees. Callers that show degrees
            // by default should not depend on this fallback.
            return LormeNix.Foundation.Units.AngleMeasurementUnit.Radians;
        }

        /// <summary>
        /// Converts the <see cref="AreaUnits">infrastructure area unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.AreaMeasurementUnit">TrussWorks</see> area unit format enumeration.
        /// </summary>
        /// <param name="areaUnits"> The area unit format that shall be translated.</param>
        /// <returns> The translated area unit format.</returns>
        internal static LormeNix.Foundation.Units.AreaMeasurementUnit ToInfrastructureUnits(this Units.AreaUnits areaUnits)
        {
            // Unmatched area units default to in2, which differs from the Feet default used for
            // length.
            switch (areaUnits)
            {
                case Units.AreaUnits.cm2: return LormeNix.Foundation.Units.AreaMeasurementUnit.CentimeterSquare;
                case Units.AreaUnits.ft2: return LormeNix.Foundation.Units.AreaMeasurementUnit.SquareFoot;
                case Units.AreaUnits.in2: return LormeNix.Foundation.Units.AreaMeasurementUnit.SquareInch;
                case Units.AreaUnits.m2: return LormeNix.Foundation.Units.AreaMeasurementUnit.MeterSquare;
                case Units.AreaUnits.mm2: return LormeNix.Foundation.Units.AreaMeasurementUnit.MillimeterSquare;
                default:
                    break;
            }
            return LormeNix.Foundation.Units.AreaMeasurementUnit.SquareInch;
        }

        /// <summary>
        /// Converts the <see cref="MassUnits">infrastructure mass unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.MassMeasurementUnit">TrussWorks</see> mass unit format enumeration.
        /// </summary>
        /// <param name="massUnits"> The mass unit format that shall be translated.</param>
        /// <returns> The translated mass unit format.</returns>
        internal static LormeNix.Foundation.Units.MassMeasurementUnit ToInfrastructureUnits(this Units.MassUnits massUnits)
        {
            // Unmatched mass units default to lb.
            switch (massUnits)
            {
                case Units.MassUnits.gram: return LormeNix.Foundation.Units.MassMeasurementUnit.Gram;
                case Units.MassUnits.kg: return LormeNix.Foundation.Units.MassMeasurementUnit.Kilogram;
                case Units.MassUnits.lb: return LormeNix.Foundation.Units.MassMeasurementUnit.Pound;
                case Units.MassUnits.mg: return LormeNix.Foundation.Units.MassMeasurementUnit.Milligram;
                default:
                    break;
            }
            return LormeNix.Foundation.Units.MassMeasurementUnit.Pound;
        }

        /// <summary>
        /// Converts the <see cref="MomentOfInertiaUnits">infrastructure moment of inertia unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.MomentOfInertiaMeasurementUnit">TrussWorks</see> moment of inertia unit format enumeration.
        /// </summary>
        /// <param name="momentOfInertiaUnits"> The moment of inertia unit format that shall be translated.</param>
        /// <returns> The translated moment of inertia unit format.</returns>
        internal static LormeNix.Foundation.Units.MomentOfInertiaMeasurementUnit ToInfrastructureUnits(this Units.MomentOfInertiaUnits momentOfInertiaUnits)
        {
            switch (momentOfInertiaUnits)
            {
                case Units.MomentOfInertiaUnits.cm4: return LormeNix.Foundation.Units.MomentOfInertiaMeasurementUnit.CentimeterPowerFour;
                case Units.MomentOfInertiaUnits.in4: return LormeNix.Foundation.Units.MomentOfInertiaMeasurementUnit.InchPowerFour;
                case Units.MomentOfInertiaUnits.m4: return LormeNix.Foundation.Units.MomentOfInertiaMeasurementUnit.MeterPowerFour;
                case Units.MomentOfInertiaUnits.mm4: return LormeNix.Foundation.Units.MomentOfInertiaMeasurementUnit.MillimeterPowerFour;
                default:
                    break;
            }
            // ft4 is returned only through this fallback, because no case maps to it. Any moment
            // of inertia unit without a case is therefore treated as ft4.
            return LormeNix.Foundation.Units.MomentOfInertiaMeasurementUnit.FeetPowerFour;
        }

        /// <summary>
        /// Converts the <see cref="SpeedUnits">infrastructure speed unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.SpeedMeasurementUnit">TrussWorks</see> speed unit format enumeration.
        /// </summary>
        /// <param name="speedUnits"> The speed unit format that shall be translated.</param>
        /// <returns> The translated speed unit format.</returns>
        internal static LormeNix.Foundation.Units.SpeedMeasurementUnit ToInfrastructureUnits(this Units.SpeedUnits speedUnits)
        {
            // mph is both the last case and the fallback, so an unmatched speed unit cannot be
            // told apart from an explicit mph.
            switch (speedUnits)
            {
                case Units.SpeedUnits.ft_s: return LormeNix.Foundation.Units.SpeedMeasurementUnit.FeetPerSecond;
                case Units.SpeedUnits.in_s: return LormeNix.Foundation.Units.SpeedMeasurementUnit.InchesPerSecond;
                case Units.SpeedUnits.km_hr: return LormeNix.Foundation.Units.SpeedMeasurementUnit.KilometerPerHour;
                case Units.SpeedUnits.km_s: return LormeNix.Foundation.Units.SpeedMeasurementUnit.KilometerPerSecond;
                case Units.SpeedUnits.m_s: return LormeNix.Foundation.Units.SpeedMeasurementUnit.MeterPerSecond;
                case Units.SpeedUnits.mm_s: return LormeNix.Foundation.Units.SpeedMeasurementUnit.MillimeterPerSecond;
                case Units.SpeedUnits.mph: return LormeNix.Foundation.Units.SpeedMeasurementUnit.MilesPerHour;
                default:
                    break;
            }
            return LormeNix.Foundation.Units.SpeedMeasurementUnit.MilesPerHour;
        }


        /// <summary>
        /// Converts the <see cref="FlexuralRigidityUnits">infrastructure flexural rigidity unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.FlexuralRigidityMeasurementUnit">TrussWorks</see> flexural rigidity unit format enumeration.
        /// </summary>
        /// <param name="units"> The flexural rigidity unit format that shall be translated.</param>
        /// <returns> The translated flexural rigidity unit format.</returns>
        internal static LormeNix.Foundation.Units.FlexuralRigidityMeasurementUnit ToInfrastructureUnits(this Units.FlexuralRigidityUnits units)
        {
            switch (units)
            {
                case Units.FlexuralRigidityUnits.N_mm2: return FlexuralRigidityMeasurementUnit.NewtonMillimeterSquare;
                case Units.FlexuralRigidityUnits.lb_in2: return FlexuralRigidityMeasurementUnit.PoundInchSquare;
                default:
                    break;
            }
            // Any flexural rigidity unit other than lb_in2, including out-of-range values, falls
            // back to N mm².
            return LormeNix.Foundation.Units.FlexuralRigidityMeasurementUnit.NewtonMillimeterSquare;
        }

        /// <summary>
        /// Converts the <see cref="VolumeUnits">infrastructure volume unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.VolumeMeasurementUnit">TrussWorks</see> volume unit format enumeration.
        /// </summary>
        /// <param name="volumeUnits"> The volume unit format that shall be translated.</param>
        /// <returns> The translated volume unit format.</returns>
        internal static LormeNix.Foundation.Units.VolumeMeasurementUnit ToInfrastructureUnits(this Units.VolumeUnits volumeUnits)
        {
            // Unmatched volume units default to ft3.
            switch (volumeUnits)
            {
                case Units.VolumeUnits.cm3: return LormeNix.Foundation.Units.VolumeMeasurementUnit.CentimeterCube;
                case Units.VolumeUnits.ft3: return LormeNix.Foundation.Units.VolumeMeasurementUnit.CubicFeet;
                case Units.VolumeUnits.in3: return LormeNix.Foundation.Units.VolumeMeasurementUnit.CubicInch;
                case Units.VolumeUnits.m3: return LormeNix.Foundation.Units.VolumeMeasurementUnit.MeterCube;
                case Units.VolumeUnits.mm3: return LormeNix.Foundation.Units.VolumeMeasurementUnit.MillimeterCube;
                default:
                    break;
            }
            return LormeNix.Foundation.Units.VolumeMeasurementUnit.CubicFeet;
        }

        /// <summary>
        /// Converts the <see cref="FrequencyUnits">infrastructure frequency unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.FrequencyMeasurementUnit">TrussWorks</see> frequency unit format enumeration.
        /// </summary>
        /// <param name="frequencyUnits"> The frequency unit format that shall be translated.</param>
        /// <returns> The translated frequency unit format.</returns>
        internal static LormeNix.Foundation.Units.FrequencyMeasurementUnit ToInfrastructureUnits(this Units.FrequencyUnits frequencyUnits)
        {
            // The argument is never read, so every frequency unit translates to Hz. Adding a
            // frequency unit needs a switch here, or it will silently be handled as hertz.
            return LormeNix.Foundation.Units.FrequencyMeasurementUnit.Hertz;
        }

        /// <summary>
        /// Converts the <see cref="TimeUnits">infrastructure time unit format enumeration</see> to the <see cref="LormeNix.Foundation.Units.TimeMeasurementUnit">TrussWorks</see> time unit format enumeration.
        /// </summary>
        /// <param name="timeUnits"> The time unit format that shall be translated.</param>
        /// <returns> The translated time unit format.</returns>
        internal static LormeNix.Foundation.Units.TimeMeasurementUnit ToInfrastructureUnits(this Units.TimeUnits timeUnits)
        {
            // The argument is never read, so every time unit translates to Seconds. A new time
            // unit will be treated as seconds until a case is added.
            return LormeNix.Foundation.Units.TimeMeasurementUnit.Seconds;
        }
    }
}
