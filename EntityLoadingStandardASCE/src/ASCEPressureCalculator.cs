using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Foundation.Units;
using static Daldaren.Shared.Units;

namespace Daldaren.LoadingStandards.ASCE
{
    /// <summary>
    /// The kinds of ASCE wind load a wind zone carries.
    /// </summary>
    public enum ASCEWindLoadKind
    {
        ComponentsAndCladding,
        MWFRS,
        Internal,
    }

    /// <summary>
    /// Computes the ASCE 7 roof pressures of a roof polygon from the ASCE properties (kept in the
    /// suite's units; the pressures are handed on in the zones' units).
    /// Snow: pf = Cb Ce Ct Is pg, sloped ps = Cs pf (at least the minimum where the edition asks),
    /// the eave overhang EaveOverhangFactor pf, and the unbalanced gable loads (W up to 20 ft:
    /// windward 0, leeward Is pg; wider: windward 0.3 ps, leeward ps + hd gamma / sqrt(S)).
    /// Wind: q = 0.00256 Kz Kzt Kd Ke I V^2 psf at the polygon's mean height (at least 15 ft),
    /// with the low-rise roof factors (MWFRS G Cp with G 0.85, components and cladding GCp of the
    /// roof's interior zone, internal GCpi by enclosure). Tornado: q = 0.00256 Kz Ke VT^2.
    /// </summary>
    internal sealed class ASCEPressureCalculator
    {
        // A plane facing the wind within 45 degrees is windward, away from it leeward.
        private static readonly float lowerAngle = (float)(Math.PI / 4.0);
        private static readonly float upperAngle = (float)(Math.PI * 3.0 / 4.0);

        // MWFRS roof Cp (wind across the ridge) by slope in degrees, interpolated between.
        private static readonly float[] slopes = { 0f, 10f, 15f, 20f, 25f, 30f, 35f, 45f, 60f };
        private static readonly float[] windwardNegativeCp = { -0.9f, -0.7f, -0.5f, -0.3f, -0.2f, -0.2f, 0.0f, 0.0f, 0.0f };
        private static readonly float[] windwardPositiveCp = { 0.0f, 0.0f, 0.0f, 0.2f, 0.3f, 0.3f, 0.4f, 0.4f, 0.6f };
        private static readonly float[] leewardCp = { -0.3f, -0.3f, -0.5f, -0.6f, -0.6f, -0.6f, -0.6f, -0.6f, -0.6f };
        private const float parallelCp = -0.9f;
        private const float gustFactor = 0.85f;

        private readonly ASCEProperties properties;

        public ASCEPressureCalculator(ASCEProperties properties)
        {
            if (properties == null)
                throw new ArgumentNullException("properties");
            this.properties = properties;
        }

        /// <summary>
        /// How the polygon faces the wind of the direction.
        /// </summary>
        public static DirectionalSurfaceType GetSurfaceType(Direction windDirection, Polygon3DImmutable polygon)
        {
            Vector3D wind = LoadingStandardUtilities.GetWindDirectionVector(windDirection, 0.0f);
            return LoadingStandardUtilities.GetDirectionalSurfaceType(wind, polygon.Normal, lowerAngle, upperAngle);
        }

        #region Snow

        /// <summary>
        /// The flat roof snow load pf (suite units).
        /// </summary>
        public float CalcFlatRoofSnowLoad()
        {
            float ce = properties.GetExposureFactorValue((ExposureCategory)(int)properties.ExposureCategoryEng, properties.RoofExposure);
            return properties.Cb * ce * properties.ThermalFactorValue * properties.ImportanceFactorSnow * properties.GetGroundSnowLoad();
        }

        /// <summary>
        /// The roof slope factor Cs: 1 up to the slope at which snow starts to slide (lower on a
        /// slippery roof and on a warmer one), then falling linearly to 0 at 70 degrees.
        /// </summary>
        public float CalcSlopeFactor(float slopeInDegrees)
        {
            float ct = properties.ThermalFactorValue;
            float start;
            if (ct <= 1.0f)
                start = properties.IsSlipperyRoof ? 5f : 30f;
            else if (ct <= 1.1f)
                start = properties.IsSlipperyRoof ? 10f : 37.5f;
            else
                start = properties.IsSlipperyRoof ? 15f : 45f;
            if (slopeInDegrees <= start)
                return 1.0f;
            if (slopeInDegrees >= 70f)
                return 0.0f;
            return (70f - slopeInDegrees) / (70f - start);
        }

        /// <summary>
        /// The balanced (sloped roof) snow load ps of the polygon (suite units).
        /// </summary>
        public float CalcBalancedSnowLoad(Polygon3DImmutable polygon)
        {
            float slope = Slope(polygon);
            float ps = CalcSlopeFactor(slope) * CalcFlatRoofSnowLoad();
            float pg = properties.GetGroundSnowLoad();
            float minimum = properties.ImportanceFactorSnow * Math.Min(pg, UnitsAPI.ConvertToInternal(20f, PressureMeasurementUnit.PoundsPerSquareFeet));
            return properties.CalculateUniformSnowPressure(slope, ps, minimum, EaveToRidgeInFeet(polygon));
        }

        public ASCEPressure CalcBalancedSnowPressure(Polygon3DImmutable polygon)
        {
            return SnowPressure(LoadCaseComponent.SnowBalancedRoof, polygon, CalcBalancedSnowLoad(polygon));
        }

        public ASCEPressure CalcOverhangSnowPressure(Polygon3DImmutable polygon)
        {
            return SnowPressure(LoadCaseComponent.SnowBalancedRoof, polygon, properties.EaveOverhangFactor * CalcFlatRoofSnowLoad());
        }

        /// <summary>
        /// Whether the polygon gets unbalanced loads: a slope within the edition's limits.
        /// </summary>
        public bool IsUnbalancedRequired(Polygon3DImmutable polygon)
        {
            float slope = Slope(polygon);
            return slope >= properties.MinUnbalancedSlope && slope <= properties.MaxUnbalancedSlope
                && properties.UnbalancedPressureCalculationRequired(slope, EaveToRidgeInFeet(polygon));
        }

        /// <summary>
        /// The unbalanced snow load of the polygon for the wind direction (suite units); a plane
        /// along the wind keeps its balanced load.
        /// </summary>
        public ASCEPressure CalcUnbalancedSnowPressure(Direction windDirection, Polygon3DImmutable polygon, ASCEZoneIndicator indicator)
        {
            float w = EaveToRidgeInFeet(polygon);
            float ps = CalcBalancedSnowLoad(polygon);
            float pg = properties.GetGroundSnowLoad();
            float load;
            switch (indicator)
            {
                case ASCEZoneIndicator.UnbalancedWindward:
                    load = w <= 20f ? 0f : 0.3f * ps;
                    break;
                case ASCEZoneIndicator.UnbalancedLeeward:
                    load = w <= 20f ? properties.ImportanceFactorSnow * pg : ps + CalcDriftSurcharge(polygon, w);
                    break;
                default:
                    load = ps;
                    break;
            }
            return SnowPressure(UnbalancedComponent(windDirection), polygon, load);
        }

        /// <summary>
        /// hd gamma / sqrt(S): drift height hd = 0.43 W^(1/3) (pg + 10)^(1/4) - 1.5 ft, snow
        /// density gamma = 0.13 pg + 14 pcf (at most 30), S the run over the rise.
        /// </summary>
        private float CalcDriftSurcharge(Polygon3DImmutable polygon, float wInFeet)
        {
            float pgPsf = UnitsAPI.ConvertToExternal(properties.GetGroundSnowLoad(), PressureMeasurementUnit.PoundsPerSquareFeet);
            double hd = Math.Max(0.0, 0.43 * Math.Pow(wInFeet, 1.0 / 3.0) * Math.Pow(pgPsf + 10.0, 0.25) - 1.5);
            double gamma = Math.Min(30.0, 0.13 * pgPsf + 14.0);
            double s = 1.0 / Math.Tan(Slope(polygon) * Math.PI / 180.0);
            return UnitsAPI.ConvertToInternal((float)(hd * gamma / Math.Sqrt(s)), PressureMeasurementUnit.PoundsPerSquareFeet);
        }

        private static LoadCaseComponent UnbalancedComponent(Direction windDirection)
        {
            switch (windDirection)
            {
                case Direction.South: return LoadCaseComponent.LiveSnowSouth;
                case Direction.East: return LoadCaseComponent.LiveSnowEast;
                case Direction.West: return LoadCaseComponent.LiveSnowWest;
                default: return LoadCaseComponent.LiveSnowNorth;
            }
        }

        private static ASCEPressure SnowPressure(LoadCaseComponent component, Polygon3DImmutable polygon, float loadInSuiteUnits)
        {
            var debugInfo = new Hashtable();
            debugInfo["Snow load (suite units)"] = loadInSuiteUnits;
            return new ASCEPressure(component, UnitsFactory.DefaultInstance.PressureFromSuite(loadInSuiteUnits), true, new PressureGeometry(polygon), debugInfo);
        }

        #endregion

        #region Wind

        /// <summary>
        /// The velocity pressure at the polygon's mean height in psf, of the wind or, for tornado
        /// zones, of the tornado speed.
        /// </summary>
        public float CalcVelocityPressurePsf(Direction windDirection, Polygon3DImmutable polygon, bool tornado)
        {
            float h = Math.Max(15f, UnitsFactory.DefaultInstance.InternalToDistance(polygon.Vertices.Average(v => (float)v.Z), LengthUnits.Feet));
            double alpha, zg;
            switch (properties.GetExposureCategory(windDirection))
            {
                case ExposureCategory.SuburbanAreas: alpha = 7.0; zg = 1200.0; break;
                case ExposureCategory.FlatOpenTerrain: alpha = 11.5; zg = 700.0; break;
                default: alpha = 9.5; zg = 900.0; break;
            }
            double kz = 2.01 * Math.Pow(h / zg, 2.0 / alpha);
            double ke = properties.GroundElevationFactor;
            if (tornado)
            {
                double vt = UnitsAPI.ConvertToExternal(((ASCE722Properties)properties).TornadoSpeed, SpeedMeasurementUnit.MilesPerHour);
                return (float)(0.00256 * kz * ke * vt * vt);
            }
            double v = UnitsAPI.ConvertToExternal(properties.GetWindSpeed(), SpeedMeasurementUnit.MilesPerHour);
            return (float)(0.00256 * kz * properties.TopographicFactor * properties.WindDirectionalityFactor * ke * properties.ImportanceFactorWind * v * v);
        }

        /// <summary>
        /// The pressure coefficients of the kind of load on the polygon for the wind direction;
        /// a suction and, where the roof can be pushed, a pressure.
        /// </summary>
        public float[] GetCoefficients(ASCEWindLoadKind kind, ASCEZoneIndicator indicator, Polygon3DImmutable polygon)
        {
            float slope = Slope(polygon);
            switch (kind)
            {
                case ASCEWindLoadKind.Internal:
                    switch (properties.EnclosureClassification)
                    {
                        case EnclosureClassification.Open: return new float[0];
                        case EnclosureClassification.PartiallyEnclosed: return new[] { 0.55f, -0.55f };
                        default: return new[] { 0.18f, -0.18f };
                    }
                case ASCEWindLoadKind.ComponentsAndCladding:
                    if (slope <= 7f) return new[] { 0.3f, -1.0f };
                    if (slope <= 27f) return new[] { 0.5f, -0.9f };
                    return new[] { 0.9f, -1.0f };
                default:
                    switch (indicator)
                    {
                        case ASCEZoneIndicator.RoofWindward:
                            float positive = gustFactor * Interpolate(windwardPositiveCp, slope);
                            float negative = gustFactor * Interpolate(windwardNegativeCp, slope);
                            return positive > 0 ? new[] { positive, negative } : new[] { negative };
                        case ASCEZoneIndicator.RoofLeeward:
                            return new[] { gustFactor * Interpolate(leewardCp, slope) };
                        default:
                            return new[] { gustFactor * parallelCp };
                    }
            }
        }

        /// <summary>
        /// The pressures (zones' units) of the kind of load on the polygon for the wind direction.
        /// </summary>
        public IEnumerable<IPressure> CalcWindPressures(Direction windDirection, Polygon3DImmutable polygon, ASCEWindLoadKind kind, ASCEZoneIndicator indicator, bool tornado)
        {
            float q = CalcVelocityPressurePsf(windDirection, polygon, tornado);
            var pressures = new List<IPressure>();
            foreach (float coefficient in GetCoefficients(kind, indicator, polygon))
            {
                LoadCaseComponent component;
                if (kind == ASCEWindLoadKind.Internal)
                    component = coefficient > 0 ? LoadCaseTypeUtilities.GetPositiveInternalWindLoadCaseComponentType(windDirection) : LoadCaseTypeUtilities.GetNegativeInternalWindLoadCaseComponentType(windDirection);
                else
                    component = coefficient > 0 ? LoadCaseTypeUtilities.GetPositiveExternalWindLoadCaseComponentType(windDirection) : LoadCaseTypeUtilities.GetNegativeExternalWindLoadCaseComponentType(windDirection);
                var debugInfo = new Hashtable();
                debugInfo["q - Velocity Pressure (psf)"] = q;
                debugInfo["Pressure Coefficient"] = coefficient;
                float pressure = UnitsFactory.DefaultInstance.PressureFromSuite(UnitsAPI.ConvertToInternal(q * coefficient, PressureMeasurementUnit.PoundsPerSquareFeet));
                pressures.Add(new ASCEPressure(component, pressure, false, new PressureGeometry(polygon), debugInfo));
            }
            return pressures;
        }

        #endregion

        private static float Slope(Polygon3DImmutable polygon)
        {
            return GlobalGeometry.CalculatePitch(polygon, AngleUnits.Degrees);
        }

        /// <summary>
        /// The horizontal eave-to-ridge distance W of the plane in feet: its plan extent down the
        /// slope (its larger plan extent when flat).
        /// </summary>
        internal static float EaveToRidgeInFeet(Polygon3DImmutable polygon)
        {
            double nx = polygon.Normal.A, ny = polygon.Normal.B;
            double length = Math.Sqrt(nx * nx + ny * ny);
            double extent;
            if (length < 1e-6)
            {
                extent = Math.Max(polygon.Vertices.Max(v => v.X) - polygon.Vertices.Min(v => v.X), polygon.Vertices.Max(v => v.Y) - polygon.Vertices.Min(v => v.Y));
            }
            else
            {
                var along = polygon.Vertices.Select(v => (v.X * nx + v.Y * ny) / length).ToArray();
                extent = along.Max() - along.Min();
            }
            return UnitsFactory.DefaultInstance.InternalToDistance((float)extent, LengthUnits.Feet);
        }

        private static float Interpolate(float[] values, float slope)
        {
            if (slope <= slopes[0])
                return values[0];
            for (int i = 1; i < slopes.Length; i++)
            {
                if (slope <= slopes[i])
                    return values[i - 1] + (values[i] - values[i - 1]) * (slope - slopes[i - 1]) / (slopes[i] - slopes[i - 1]);
            }
            return values[values.Length - 1];
        }
    }
}
