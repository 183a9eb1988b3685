/*
 * Computes NBCC snow load magnitudes for roof polygons and wraps each one as a single snow
 * pressure. The public roof methods go through GetRoofPressures, which calls
 * CalcZonePressureMagnitude. That method gathers the factors via CalculatePressureCoefficients and
 * records them in a per-call Hashtable of debug values. It then combines them with the full
 * product formula for Part 4, or with Cb·Ss + Sr otherwise. Site inputs come from the held
 * properties object, while Cs and Ca depend on the polygon. One static instance is shared and
 * rebuilt only when Create receives properties that differ from the cached ones.
 */
using System;
using System.Collections;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.LocalizedStrings;
using Daldaren.ProjectProperties;
using Daldaren.ServiceInterfaces;
using static Daldaren.Shared.Units;
using LormeNix.DisplayProperties;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Foundation.Units;

namespace Daldaren.LoadingStandards.NBCC.Snow
{
    public class NBCC2025SnowPressureCalculator : NBCCSnowPressureCalculator
    {
        /// <summary>
        /// Cached instance returned by Create; it reflects the properties passed to the Create call
        /// that last replaced it.
        /// </summary>
        internal static NBCC2025SnowPressureCalculator calculator;
        /// <summary>
        /// Reuses the cached calculator unless none exists or the given properties differ from its
        /// own under !=. A null argument always takes the rebuild path and throws
        /// ArgumentNullException from the constructor.
        /// </summary>
        public static NBCC2025SnowPressureCalculator Create(LoadingStandardPropertiesNBCC properties)
        {
            if (calculator == null || properties != calculator.loadingStandardProperties)
            {
                calculator = new NBCC2025SnowPressureCalculator(properties);
            }
            return calculator;
        }
        /// <summary>
        /// Rejecting null here lets every factor getter read LoadingStandardProperties without its
        /// own null check.
        /// </summary>
        public NBCC2025SnowPressureCalculator(LoadingStandardPropertiesNBCC properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }
            loadingStandardProperties = properties;
        }
        #region Loading Public Methods
        /// <summary>
        /// The zone indicator is fixed to RoofParallel and the case is Balanced, so
        /// GetAccumulationFactor returns 1 for Ca whenever a polygon is given.
        /// </summary>
        public override IPressure[] CalcBalancedRoofPressures(Polygon3DImmutable poly)
        {
            var debugInfo = new Hashtable();
            return GetRoofPressures(LoadingCaseType.Balanced, poly, LoadCaseComponent.SnowBalancedRoof, UnbalancedZoneTypeIndicator.RoofParallel, false, debugInfo);
        }

        public override IPressure[] CalcUnbalancedRoofPressures(Direction windDirection, UnbalancedZoneTypeIndicator zoneType, Polygon3DImmutable poly)
        {
            var debugInfo = new Hashtable();
            var loadCaseComponentType = GetUnbalancedLoadCaseComponent(windDirection);
            // Any zone other than RoofParallel counts as an individual zone, and this flag is
            // passed on in the zeroLoad position.
            var isIndividualZone = zoneType != UnbalancedZoneTypeIndicator.RoofParallel;
            return GetRoofPressures(LoadingCaseType.Unbalanced, poly, loadCaseComponentType, zoneType, isIndividualZone, debugInfo);
        }

        /// <summary>
        /// Applies the Part 4 product formula to an already filled coefficient set, taking
        /// CalculatedSr rather than Sr as the rain term.
        /// </summary>
        public override float CalculateSnowPressure(NBCCSnowPressureCoefficients coefficients)
        {
            return CalculateSnowPressure(coefficients.Is, coefficients.Ss, coefficients.Cb, coefficients.Cw, coefficients.Cs, coefficients.Ca, coefficients.CalculatedSr, coefficients.Ct);
        }

        #endregion

        #region Calculation of Pressure Coefficients and Magnitude - LoadingPart2 Version 2

        /// <summary>
        /// Fills the coefficients in dependency order: Tws and Vws are read first because Cw and Ca
        /// take them as inputs. CalculatedSr starts equal to Sr. Cs and Ca are assigned only when a
        /// polygon is supplied, so a null poly leaves those two unset here.
        /// </summary>
        public NBCCSnowPressureCoefficients CalculatePressureCoefficients(LoadingCaseType snowLoadingCase, UnbalancedZoneTypeIndicator zoneType, bool loadingStandardPart4, Polygon3DImmutable poly /*optional*/)
        {
            var coefficients = new NBCCSnowPressureCoefficients();

            coefficients.Is = GetImportanceFactorULS();
            coefficients.Ss = GetGroundSnowLoadValue();
            coefficients.Tws = GetAverageWinterTemperature();
            coefficients.Vws = GetAverageWinterWindSpeed();
            coefficients.Cw = GetExposureFactor(snowLoadingCase, LoadingStandardProperties.ImportanceLevel, coefficients.Tws, coefficients.Vws);

            float length, width;
            GetLengthAndWidth(out length, out width);
            coefficients.L = length;
            coefficients.w = width;
            coefficients.Lc = CalcCharacteristicLength(coefficients.w, coefficients.L);

            coefficients.Cb = CalcBasicRoofFactor(loadingStandardPart4, coefficients.Ss, loadingStandardPart4);

            coefficients.Sr = GetRainLoadValue();
            coefficients.CalculatedSr = coefficients.Sr;

            if (poly != null)
            {
                coefficients.Cs = GetSlopeFactor(poly, loadingStandardPart4);
                coefficients.Ca = GetAccumulationFactor(snowLoadingCase, poly, zoneType, loadingStandardPart4, coefficients.Tws, coefficients.Vws);
            }

            coefficients.Ct = GetThermalFactor();
            return coefficients;
        }

        /// <summary>
        /// Returns a one-element array. The magnitude is computed before the pressure is built, so
        /// debugInfo already holds every factor when it is attached to the NBCCSnowPressure.
        /// </summary>
        private IPressure[] GetRoofPressures(LoadingCaseType snowLoadingCase, Polygon3DImmutable poly,
        LoadCaseComponent loadType, UnbalancedZoneTypeIndicator zoneType, bool zeroLoad,
        Hashtable debugInfo)
        {
            IPressure[] pressures = new IPressure[1];

            float pressureMagnitude = CalcZonePressureMagnitude(poly, snowLoadingCase, LoadingStandardProperties.IsPart4, zoneType, zeroLoad, debugInfo);

            var geometry = new PressureGeometry(poly);
            pressures[0] = new NBCCSnowPressure(loadType, pressureMagnitude, geometry, debugInfo, LoadingStandardProperties.IsPart4Commercial);
            return pressures;
        }

        /// <summary>
        /// Worked Part 4 example with Is=1, Ss=2, Cb=0.8, Cw=Cs=Ca=Ct=1 and Sr=0.2 gives
        /// 1·(2·0.8·1·1·1·1 + 0.2) = 1.8 before adjustment. Without Part 4, Cb=0.55, Ss=2 and
        /// Sr=0.2 give 0.55·2 + 0.2 = 1.3, and Is, Cw, Cs, Ca and Ct do not enter.
        /// </summary>
        private float CalcZonePressureMagnitude(Polygon3DImmutable poly, LoadingCaseType snowLoadingCase, bool loadingStandardPart4, UnbalancedZoneTypeIndicator zoneType, bool zeroLoad, Hashtable debugInfo)
        {
            var coefficients = this.CalculatePressureCoefficients(snowLoadingCase, zoneType, loadingStandardPart4, poly);

            // Add debuginfo
            AddDebugValue("Ss - Ground Snow Load", coefficients.Ss, debugInfo);
            AddDebugValue("Cw - Exposure Factor", coefficients.Cw, debugInfo);
            AddDebugValue("Cb - Basic Roof Factor", coefficients.Cb, debugInfo);
            AddDebugValue("Cs - Slope Factor", coefficients.Cs, debugInfo);
            AddDebugValue("Ca - Accumulation Factor", coefficients.Ca, debugInfo);
            AddDebugValue("Sr - Rain Load", coefficients.Sr, debugInfo);
            AddDebugValue("Ct - Thermal Factor", coefficients.Ct, debugInfo);

            AddDebugValue("Tws - Temperature", coefficients.Tws, debugInfo);
            AddDebugValue("Vws - Winter Wind Speed", coefficients.Vws, debugInfo);

            // Calcualte Snow Pressure
            var snowMagnitude = loadingStandardPart4
                    ? CalculateSnowPressure(coefficients)
                    : (coefficients.Cb * coefficients.Ss + coefficients.Sr);

            snowMagnitude = AdjustSnowPressure(snowMagnitude);
            return snowMagnitude;
        }

        /// <summary>
        /// Sr is added after the snow product but inside the brackets, so Is scales both terms. A
        /// zero in any multiplied factor leaves only Is·Sr.
        /// </summary>
        private static float CalculateSnowPressure(
            float Is, float Ss, float Cb, float Cw, float Cs, float Ca, float Sr, float Ct)
        {
            return Is * (Ss * Cb * Cw * Cs * Ca * Ct + Sr);
        }

        /// <summary>
        /// In the Part 4 branch the result is 1 when the height above grade is below hs, otherwise
        /// 0.8 or a value rising toward 1 with Lc. Outside Part 4 the choice rests on length alone.
        /// </summary>
        private float CalcBasicRoofFactor(bool isPart4, float Ss, bool loadingStandardPart4)
        {
            float length;
            float width = 0;
            GetLengthAndWidth(out length, out width);

            if (isPart4)
            {
                // Ss is treated as psf and converted to kPa, the unit in which the constants below
                // apply.
                var Ssp = UnitsAPI.Convert<PressureMeasurementUnit, float>(
                   Ss,
                   PressureMeasurementUnit.PoundForcePerSquareFoot,
                   PressureMeasurementUnit.KiloPascal);

                // Example: Ssp=2 kPa gives Ss_r = min(0.86 + 2.2, 4) = 3.06 and hs = 1 + 2/3.06 ≈
                // 1.65. The cap of 4 takes over once Ssp exceeds about 4.19.
                var Ss_r = Math.Min((0.43f * Ssp) + 2.2f, 4);

                // hs uses the converted Ssp, not Ss in its incoming units.
                var hs = 1 + Ssp / Ss_r;

                // The cast throws InvalidCastException if the properties object is not a
                // LoadingStandardPropertiesNA.
                if (((LoadingStandardPropertiesNA)LoadingStandardProperties).WindHtAboveGrd < hs)
                {
                    return 1;
                }

                // Lc here is computed from the width and length read at the top of this method,
                // not from the coefficient set.
                var Lc = CalculateLc(width, length);

                if (Lc <= 70)
                {
                    return 0.8f;
                }
                else
                {
                    // At Lc=70 the exponent is 0 and the result is 0.8, meeting the branch above.
                    // At Lc=170 it is 1 − 0.2·e^−1 ≈ 0.926, and it approaches 1 as Lc grows.
                    return 1 - 0.2f * (float)Math.Exp(-1 * (Lc - 70) / 100);
                }
            }
            else
            {
                // A length of exactly 4.3 still yields 0.45.
                if (length <= 4.3f)
                {
                    return 0.45f;
                }
                return 0.55f;
            }
        }

        /// <summary>
        /// Example with Tws=−10 and Vws=5: 10^0.75 ≈ 5.62 and 5^3 = 125, so minCw ≈ 1.25 − 0.527 =
        /// 0.723. The general path returns 0.723, while the floored path returns 1.0. With Tws ≥ 0
        /// or Vws = 0, minCw is 1.25.
        /// </summary>
        private float GetExposureFactor(LoadingCaseType snowLoadingCase, NBCCImportanceCategory importanceLevel, float Tws, float Vws)
        {
            // Tws is negated before the fractional power; a positive temperature is treated as
            // zero.
            var minCw = 1.25f + (-0.00075f * (float)Math.Pow(Math.Max(0f, -1 * Tws), 0.75) * (float)Math.Pow(Vws, 3));
            // A floor of 1.0 applies when the drift Cw minimum is selected, for the unbalanced
            // case, and for post-disaster or emergency shelter buildings. Every other case has a
            // floor of 0.5.
            if (LoadingStandardProperties.UseSnowDriftCwMin || snowLoadingCase == LoadingCaseType.Unbalanced || importanceLevel == NBCCImportanceCategory.CommercialPostDisaster || importanceLevel == NBCCImportanceCategory.CommercialEmergencyShelter)
            {
                return Math.Max(minCw, 1.00f);
            }
            else
            {
                return Math.Max(0.50f, minCw);
            }
        }

        /// <summary>
        /// Only the Part 4 unbalanced case departs from 1. Non-parallel zones get 0, and the
        /// roof-parallel zone gets sigma times a pitch factor once the pitch reaches 15 degrees.
        /// </summary>
        private float GetAccumulationFactor(LoadingCaseType snowLoadingCase, Polygon3DImmutable poly,
            UnbalancedZoneTypeIndicator zoneType, bool loadingStandardPart4, float Tws, float Vws)
        {
            if (loadingStandardPart4 && snowLoadingCase == LoadingCaseType.Unbalanced)
            {
                if (zoneType == UnbalancedZoneTypeIndicator.RoofParallel)
                {
                    var pitch = GlobalGeometry.CalculatePitch(poly, AngleUnits.Degrees);
                    double sigma = 0.01899999938905239 * Math.Pow(Math.Max(0f, -1f * Tws), 0.44999998807907104) * Math.Pow(Vws, 1.600000023841858) + 0.44999998807907104;

                    // The factor 0.25 + pitch/20 runs from 1.0 at 15° to 1.25 at 20°, meeting the
                    // constant 1.25 used above 20°. Pitches under 15° fall through to 1.
                    if (pitch >= 15 && pitch <= 20)
                    {
                        return (float)sigma * (0.25f + pitch / 20);
                    }
                    else if (pitch > 20)
                    {
                        return (float)sigma * 1.25f;
                    }
                }
                else
                {
                    return 0;
                }
            }

            return 1;
        }

        internal virtual float GetThermalFactor()
        {
            return (float)LoadingStandardProperties.ThermalFactor;
        }

        internal virtual float GetAverageWinterWindSpeed()
        {
            // Stored speed is converted from km/h to m/s, e.g. 18 km/h becomes 5 m/s, the unit the
            // Cw and Ca formulas receive.
            return (float)UnitsAPI.Convert<SpeedMeasurementUnit, float>(LoadingStandardProperties.AvgWinterWindSpeed, SpeedMeasurementUnit.KilometerPerHour, SpeedMeasurementUnit.MeterPerSecond);
        }

        internal virtual float GetAverageWinterTemperature()
        {
            return (float)LoadingStandardProperties.AvgWinterTemperature;
        }

        /// <summary>
        /// Example: w=10 and l=20 give 2·10 − 100/20 = 15. When w equals l the result equals w.
        /// </summary>
        private static float CalculateLc(float w, float l)
        {
            return 2 * w - (w * w / l);
        }
        #endregion
    }
}
