/*
 * Computes NBCC roof snow pressures for a roof polygon from the building's loading-standard
 * properties. Callers get a shared instance through Create, then ask for balanced or unbalanced
 * pressures. Both paths run through GetRoofPressures and CalcZonePressureMagnitude, which gather
 * the coefficients, apply S = Is(Ss·Cb·Cw·Cs·Ca + Sr) and raise the result to a 1 lb/ft² floor.
 * The Part 4, Part 4 2015 and Part 9 choices select the exposure, basic roof, slope and
 * accumulation factor rules. A per-call Hashtable collects the main coefficients for display.
 */
using System;
using System.Collections;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.DisplayProperties;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace Daldaren.LoadingStandards.NBCC.Snow
{
    public class NBCCSnowPressureCalculator
    {
        /// <summary>
        /// Single cached instance shared by every Create call; it is replaced whenever a different
        /// properties object is passed.
        /// </summary>
        private static NBCCSnowPressureCalculator calculator;

        internal LoadingStandardPropertiesNBCC loadingStandardProperties;

        /// <summary>
        /// Returns the cached calculator when it was built for the same properties object, and
        /// builds a new one otherwise. Passing null always reaches the private constructor and
        /// throws, because the cache never holds null properties.
        /// </summary>
        public static NBCCSnowPressureCalculator Create(LoadingStandardPropertiesNBCC properties)
        {
            if ((calculator == null) || (properties != calculator.loadingStandardProperties))
            {
                calculator = new NBCCSnowPressureCalculator(properties);
            }
            return calculator;
        }

        private NBCCSnowPressureCalculator(LoadingStandardPropertiesNBCC properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }
            loadingStandardProperties = properties;
        }

        /// <summary>
        /// Leaves loadingStandardProperties null, so the field must be set before any method that
        /// reads LoadingStandardProperties is called.
        /// </summary>
        internal NBCCSnowPressureCalculator()
        {
        }

        /// <summary>
        /// Uses the LiveSnow component and never zero-loads, so the magnitude always comes from the
        /// coefficients.
        /// </summary>
        public virtual IPressure[] CalcBalancedRoofPressures(Polygon3DImmutable poly)
        {
            Hashtable debugInfo = new Hashtable();
            return GetRoofPressures(LoadingCaseType.Balanced, poly, LoadCaseComponent.LiveSnow, false, debugInfo);
        }

        public virtual IPressure[] CalcUnbalancedRoofPressures(Direction windDirection, UnbalancedZoneTypeIndicator zoneType, Polygon3DImmutable poly)
        {
            Hashtable debugInfo = new Hashtable();
            // Throws for any wind direction other than the four compass directions.
            LoadCaseComponent loadType = NBCCSnowPressureCalculator.GetUnbalancedLoadCaseComponent(windDirection);
            // Only a leeward roof zone carries unbalanced snow here. Every other indicator gets a
            // magnitude of exactly zero, which also skips the 1 lb/ft² floor.
            bool zeroLoad = zoneType != UnbalancedZoneTypeIndicator.RoofLeeward;
            return GetRoofPressures(LoadingCaseType.Unbalanced, poly, loadType, zeroLoad, debugInfo);
        }

        internal LoadingStandardPropertiesNBCC LoadingStandardProperties
        {
            get
            {
                return loadingStandardProperties;
            }
        }

        /// <summary>
        /// Returns a one-element array holding one pressure of uniform magnitude over the whole
        /// polygon. The magnitude follows IsPart4 and IsPart4Commercial2015, while the display
        /// labels follow IsPart4Commercial.
        /// </summary>
        private IPressure[] GetRoofPressures(LoadingCaseType snowLoadingCase, Polygon3DImmutable poly, LoadCaseComponent loadType, bool zeroLoad, Hashtable debugInfo)
        {
            IPressure[] pressures = new IPressure[1];
            float magnitude = CalcZonePressureMagnitude(poly, snowLoadingCase, LoadingStandardProperties.IsPart4, LoadingStandardProperties.IsPart4Commercial2015,
                zeroLoad, debugInfo);
            PressureGeometry geometry = new PressureGeometry(poly);
            pressures[0] = new NBCCSnowPressure(loadType, magnitude, geometry, debugInfo, LoadingStandardProperties.IsPart4Commercial);
            return pressures;
        }

        /// <summary>
        /// Gives the ratio of the Part 4 pressure to the Part 9 pressure for the same polygon and
        /// case. Both magnitudes share one debug table, and AddDebugValue keeps the first value per
        /// key, so the table ends up holding the Part 4 coefficients. The Part 9 value has already
        /// been raised to the 1 lb/ft² floor before it becomes the divisor.
        /// </summary>
        public float CalculateSnowLoadScalingFactorFromPart9ToPart4(Polygon3DImmutable poly, LoadingCaseType snowLoadingCase, bool Use2015Part4)
        {
            Hashtable debugInfo = new Hashtable();
            float p4val = CalcZonePressureMagnitude(poly, snowLoadingCase, true, Use2015Part4, false, debugInfo);
            float p9val = CalcZonePressureMagnitude(poly, snowLoadingCase, false, false, false, debugInfo);
            return p4val/p9val;
        }

        /// <summary>
        /// When zeroLoad is set, no coefficients are computed and no debug values are recorded for
        /// that zone.
        /// </summary>
        private float CalcZonePressureMagnitude(Polygon3DImmutable poly, LoadingCaseType snowLoadingCase, bool loadingStandardPart4, bool loadingStandard2015Part4, bool zeroLoad, Hashtable debugInfo)
        {
            float s;
            if (zeroLoad)
            {
                s = 0.0f;
            }
            else
            {
                NBCCSnowPressureCoefficients coefficients = CalculatePressureCoefficients(snowLoadingCase, loadingStandardPart4, loadingStandard2015Part4, poly);
                // Only these six factors are recorded; Is, L, w and Lc are not, and an existing
                // key is never overwritten.
                AddDebugValue("Ss - Ground Snow Load", coefficients.Ss, debugInfo);
                AddDebugValue("Cw - Exposure Factor", coefficients.Cw, debugInfo);
                AddDebugValue("Cb - Basic Roof Factor", coefficients.Cb, debugInfo);
                AddDebugValue("Cs - Slope Factor", coefficients.Cs, debugInfo);
                AddDebugValue("Ca - Accumulation Factor", coefficients.Ca, debugInfo);
                AddDebugValue("Sr - Rain Load", coefficients.Sr, debugInfo);

                s = CalculateSnowPressure(coefficients);
                // Applied after the formula, so a very small computed pressure is reported as the
                // minimum instead of its own value.
                s = AdjustSnowPressure(s);

            }

            return s;
        }

        /// <summary>
        /// Fills the coefficients in dependency order: Cw comes before Cb because Cb depends on it,
        /// and Cs and Ca come before Sr because the rain load is capped by their product. With a
        /// null polygon, Cs, Ca and Sr keep their default of zero, so CalculateSnowPressure on that
        /// set gives zero.
        /// </summary>
        public NBCCSnowPressureCoefficients CalculatePressureCoefficients(LoadingCaseType snowLoadingCase, bool loadingStandardPart4, bool loadingStandard2015Part4, Polygon3DImmutable poly)
        {
            NBCCSnowPressureCoefficients s = new NBCCSnowPressureCoefficients();
            s.Is = this.GetImportanceFactorULS();
            s.Ss = this.GetGroundSnowLoadValue();

            s.Cw = GetExposureFactor(snowLoadingCase, loadingStandardPart4);

            float l;
            float w;
            // L is the larger and w the smaller of the east-west and north-south structure
            // lengths.
            GetLengthAndWidth(out l, out w);
            s.L = l;
            s.w = w;

            // Example: w = 10 and L = 20 give Lc = 2·10 − 100/20 = 15, in internal length units;
            // Cb is then chosen from Lc converted to metres.
            s.Lc = CalcCharacteristicLength(s.w, s.L);
            s.Cb = CalcBasicRoofFactor(s.Cw, s.LcInMeters, loadingStandardPart4, loadingStandard2015Part4);
            // CalculatedSr keeps the raw rain load, so the uncapped value stays available after Sr
            // is limited.
            s.CalculatedSr = GetRainLoadValue();

            if (poly != null)
            {
                s.Cs = GetSlopeFactor(poly, loadingStandardPart4);
                s.Ca = GetAccumulationFactor(snowLoadingCase, poly, loadingStandardPart4);
                s.Sr = CalculateAdjustedRainLoadValue(s.CalculatedSr, s.Ss, s.Cb, s.Cw, s.Cs, s.Ca);
            }

            return s;
        }

        public virtual float CalculateSnowPressure(NBCCSnowPressureCoefficients coefficients)
        {
            return CalculateSnowPressure(coefficients.Is, coefficients.Ss, coefficients.Cb, coefficients.Cw, coefficients.Cs, coefficients.Ca, coefficients.Sr);
        }

        /// <summary>
        /// Example: Is = 1, Ss = 2, Cb = 0.8, Cw = Cs = Ca = 1 and Sr = 0.3 give 1·(1.6 + 0.3) =
        /// 1.9.
        /// </summary>
        private static float CalculateSnowPressure(float Is, float Ss, float Cb, float Cw, float Cs, float Ca, float Sr)
        {
            return Is * (Ss * Cb * Cw * Cs * Ca + Sr);
        }

        /// <summary>
        /// Raises any pressure below 1 lb/ft², converted to internal units, up to that minimum;
        /// larger values pass through unchanged.
        /// </summary>
        public float AdjustSnowPressure(float s)
        {
            float actual = s;
            float minimum = UnitsFactory.DefaultInstance.PressureToInternal(1.0f, PressureUnits.lb_ft2);
            if (s < minimum)
            {
                actual = minimum;
            }
            return actual;
        }

        #region Support methods.

        internal float GetImportanceFactorULS()
        {
            return NBCCImportanceFactorLookup.SnowULS(LoadingStandardProperties.ImportanceLevel);
        }

        internal float GetGroundSnowLoadValue()
        {
            float savedUnits = LoadingStandardProperties.GroundSnowLoad;
            return UnitsFactory.DefaultInstance.PressureFromSuite(savedUnits);
        }

        /// <summary>
        /// Part 9 always uses 0.55. Before 2015, Part 4 uses a length-dependent formula only when
        /// Cw is 1.0 with Lc ≥ 70 m, or Cw is 0.75 or 0.5 with Lc ≥ 200 m, and 0.8 otherwise. The
        /// 2015 rule applies when Lc·Cw² ≥ 70 and Cw is 1.0, 0.75 or 0.5, and 0.8 otherwise.
        /// </summary>
        private float CalcBasicRoofFactor(float Cw, float LcInMeters, bool loadingStandardPart4, bool loadingStandard2015Part4)
        {
            float Cb;

            if (!loadingStandardPart4)
            {
                Cb = 0.55F;
            }
            else
            {
                if (!loadingStandard2015Part4)
                {
                    // Cw is compared by exact float equality, so it must be one of the literal
                    // values returned by the exposure methods.
                    if (Cw == 1.0f && LcInMeters >= 70.0f)
                    {
                        // Example: Lc = 100 m gives 1 − 900/10000 = 0.91; at Lc = 70 m the formula
                        // gives about 0.816.
                        Cb = 1.0f - 900.0f / (LcInMeters * LcInMeters);
                    }
                    else if ((Cw == 0.75f || Cw == 0.5f) && LcInMeters >= 200.0f)
                    {
                        // Example: Lc = 200 m gives 1.30 − 19600/40000 = 0.81.
                        Cb = 1.30f - 19600.0f / (LcInMeters * LcInMeters);
                    }
                    else
                    {
                        Cb = 0.80f;
                    }
                }
                else
                {
                    if ((LcInMeters * Cw * Cw) >= 70.0f &&
                        (Cw == 1.0f || Cw == 0.75f || Cw == 0.5f))
                    {
                        // At the threshold the exponential is 1, so Cb = (1 − (1 − 0.8Cw))/Cw =
                        // 0.8, matching the fallback. For example, Cw = 1 and Lc = 170 m give 1 −
                        // 0.2·e^(−1) ≈ 0.926.
                        Cb = ((1.0f - (1.0f - 0.8f * Cw) * (float)Math.Exp(-((LcInMeters * Cw * Cw - 70.0f) / 100.0f))) / Cw);
                    }
                    else
                    {
                        Cb = 0.80f;
                    }
                }
            }

            return Cb;
        }

        /// <summary>
        /// If both structure lengths are zero, L is zero and the division yields NaN.
        /// </summary>
        internal float CalcCharacteristicLength(float w, float L)
        {
            return 2.0f * w - w * w / L;
        }

        /// <summary>
        /// The balanced case uses the Part 4 commercial exposure rule; every other case gets 1.0.
        /// </summary>
        private float GetExposureFactor(LoadingCaseType snowLoadingCase, bool loadingStandardPart4)
        {
            float Cw;

            if (snowLoadingCase == LoadingCaseType.Balanced)
            {
                Cw = GetUnbalancedExposureFactor(loadingStandardPart4);
            }
            else
            {
                Cw = GetBalancedExposureFactor();
            }

            return Cw;
        }

        /// <summary>
        /// Roof exposure lowers Cw only with Part 4 and a commercial importance level (low,
        /// emergency shelter or post-disaster). A partially exposed roof gives 0.75 and a fully
        /// exposed one 0.5; any other combination, including other exposure values, gives 1.0.
        /// </summary>
        private float GetUnbalancedExposureFactor(bool loadingStandardPart4)
        {
            if (loadingStandardPart4)
            {
                if (LoadingStandardProperties.ImportanceLevel == NBCCImportanceCategory.CommercialEmergencyShelter ||
                    LoadingStandardProperties.ImportanceLevel == NBCCImportanceCategory.CommercialLow ||
                    LoadingStandardProperties.ImportanceLevel == NBCCImportanceCategory.CommercialPostDisaster)
                {
                    if (LoadingStandardProperties.RoofExposure == RoofExposureType.Partially)
                    {
                        return 0.75f;
                    }
                    else if (LoadingStandardProperties.RoofExposure == RoofExposureType.Yes)
                    {
                        return 0.50f;
                    }
                }
            }

            return 1.00f;
        }

        internal float GetBalancedExposureFactor()
        {
            return 1.00f;
        }

        /// <summary>
        /// Part 9 always returns 1.0. For Part 4, the pitch in degrees sets a linear drop to zero:
        /// slippery unobstructed roofs fall from 1 above 15° to 0 at 60°, and other roofs from 1
        /// above 30° to 0 at 70°. For example, a slippery roof at 37.5° gives (60 − 37.5)/45 = 0.5.
        /// Any other surface type keeps 1.0.
        /// </summary>
        internal float GetSlopeFactor(Polygon3DImmutable poly, bool loadingStandardPart4)
        {
            if (loadingStandardPart4)
            {
                float roofAngle = Daldaren.Geometry.GlobalGeometry.CalculatePitch(poly, AngleUnits.Degrees);

                if (LoadingStandardProperties.RoofSurface == RoofSurfaceType.UnobstructedSlippery)
                {
                    if (roofAngle > 15.0f && roofAngle < 60.0f)
                    {
                        return (60.0f - roofAngle) / 45.0f;
                    }
                    else if (roofAngle >= 60.0f)
                    {
                        return 0.0f;
                    }
                }
                else if (LoadingStandardProperties.RoofSurface == RoofSurfaceType.Other)
                {
                    if (roofAngle > 30.0f && roofAngle < 70.0f)
                    {
                        return (70.0f - roofAngle) / 40.0f;
                    }
                    else if (roofAngle >= 70.0f)
                    {
                        return 0.0f;
                    }
                }
            }

            return 1.00f;
        }

        /// <summary>
        /// Only Part 4 unbalanced cases raise Ca. Between 15° and 20° it rises linearly, with 15°
        /// giving 0.25 + 0.75 = 1.0 and 20° giving 1.25, and steeper pitches stay at 1.25. Balanced
        /// cases, Part 9 and pitches under 15° give 1.0.
        /// </summary>
        private float GetAccumulationFactor(LoadingCaseType snowLoadingCase, Polygon3DImmutable poly, bool loadingStandardPart4)
        {
            if (loadingStandardPart4 && snowLoadingCase == LoadingCaseType.Unbalanced)
            {
                float roofAngle = Daldaren.Geometry.GlobalGeometry.CalculatePitch(poly, AngleUnits.Degrees);
                if (roofAngle >= 15.0f && roofAngle <= 20.0f)
                {
                    return 0.25f + roofAngle / 20.0f;
                }
                else if (roofAngle > 20.0f)
                {
                    return 1.25f;
                }
            }

            return 1.00f;
        }

        internal float GetRainLoadValue()
        {
            float savedUnits = LoadingStandardProperties.RainLoad;
            return UnitsFactory.DefaultInstance.PressureFromSuite(savedUnits);
        }

        /// <summary>
        /// Caps the rain load at the snow term Ss·Cb·Cw·Cs·Ca. For example, Sr 0.5 with a snow term
        /// of 0.4 becomes 0.4, and a zero slope factor forces any positive Sr to zero.
        /// </summary>
        internal float CalculateAdjustedRainLoadValue(float Sr, float Ss, float Cb, float Cw, float Cs, float Ca)
        {
            float adjustedRainLoad = Ss * Cb * Cw * Cs * Ca;
            if (Sr > adjustedRainLoad)
            {
                Sr = adjustedRainLoad;
            }

            return Sr;
        }

        /// <summary>
        /// Maps each compass wind direction to its own unbalanced snow load case; any other value
        /// throws.
        /// </summary>
        internal static LoadCaseComponent GetUnbalancedLoadCaseComponent(Direction windDirection)
        {
            switch (windDirection)
            {
                case Direction.West: return LoadCaseComponent.LiveSnowWest;
                case Direction.North: return LoadCaseComponent.LiveSnowNorth;
                case Direction.South: return LoadCaseComponent.LiveSnowSouth;
                case Direction.East: return LoadCaseComponent.LiveSnowEast;
            }

            throw new Exception(string.Format("Invalid wind direction:  {0}.  Snow zones should not be created for this wind direction.", windDirection));
        }

        /// <summary>
        /// Keeps the first value written under a key, so later calls with the same key on one table
        /// are ignored.
        /// </summary>
        internal void AddDebugValue(object key, object val, Hashtable debugInfo)
        {
            if (!debugInfo.ContainsKey(key))
            {
                debugInfo.Add(key, val);
            }
        }

        private float GetStructureBreadth()
        {
            // Breadth and depth are read from the configured structure dimensions on every call,
            // not cached.
            return loadingStandardProperties.GetPressureModeConfiguration().StructureDimensions.EastWestLength;
        }

        private float GetStructureDepth()
        {
            return loadingStandardProperties.GetPressureModeConfiguration().StructureDimensions.NorthSouthLength;
        }

        internal void GetLengthAndWidth(out float l, out float w)
        {
            float breadth = GetStructureBreadth();
            float depth = GetStructureDepth();

            l = Math.Max(breadth, depth);
            w = Math.Min(breadth, depth);
        }

        #endregion
    }
}
