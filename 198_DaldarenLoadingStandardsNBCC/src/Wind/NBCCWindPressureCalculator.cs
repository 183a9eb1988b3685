using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.NBCC;
using static Daldaren.Shared.Units;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    /// <summary>
    /// Computes the NBCC wind pressures on roof polygons of a low building (static procedure):
    /// p = Iw q Ce Ct CpCg, with the combined external factors of the low-building roof zones and,
    /// inside, Cgi 2.0 with the Cpi of buildings of internal pressure category 2.
    /// </summary>
    internal class NBCCWindPressureCalculator
    {
        /// <summary>
        /// One shared instance, rebuilt when Create is passed another properties object.
        /// </summary>
        private static NBCCWindPressureCalculator calculator;

        private readonly LoadingStandardPropertiesNBCC loadingStandardProperties;

        // The windward and leeward roof factors (wind across the ridge) by roof slope in degrees;
        // between points they are interpolated.
        private static readonly float[] slopes = { 0f, 5f, 20f, 30f, 45f, 90f };
        private static readonly float[] windwardCpCg = { -1.3f, -1.3f, -1.3f, 0.4f, 0.4f, 1.05f };
        private static readonly float[] leewardCpCg = { -0.7f, -0.7f, -0.9f, -0.8f, -0.8f, -0.7f };

        // Wind along the ridge: the roof's end zones.
        private const float parallel2eCpCg = -2.0f;
        private const float parallel3eCpCg = -1.0f;

        // Internal pressure: Cgi and category 2's Cpi range.
        private const float internalCg = 2.0f;
        private const float internalCpPositive = 0.3f;
        private const float internalCpNegative = -0.45f;

        // The reference height of a low building is its mean roof height, not less than 6 m.
        private const float minimumReferenceHeightInMeters = 6.0f;

        public static NBCCWindPressureCalculator Create(LoadingStandardPropertiesNBCC properties)
        {
            if (calculator == null || properties != calculator.loadingStandardProperties)
                calculator = new NBCCWindPressureCalculator(properties);
            return calculator;
        }

        private NBCCWindPressureCalculator(LoadingStandardPropertiesNBCC properties)
        {
            if (properties == null)
                throw new ArgumentNullException("properties");
            loadingStandardProperties = properties;
        }

        public NBCCWindPressure CalcUpwindRoofPressure(Direction windDirection, Polygon3DImmutable poly)
        {
            float cpCg = Interpolate(windwardCpCg, GlobalGeometry.CalculatePitch(poly, AngleUnits.Degrees));
            return ExternalPressure(windDirection, poly, cpCg);
        }

        public NBCCWindPressure CalcDownwindRoofPressure(Direction windDirection, Polygon3DImmutable poly)
        {
            float cpCg = Interpolate(leewardCpCg, GlobalGeometry.CalculatePitch(poly, AngleUnits.Degrees));
            return ExternalPressure(windDirection, poly, cpCg);
        }

        public NBCCWindPressure CalcExternalParallelRoofPressure(NBCCWindZoneTypeIndicator zoneType, Direction windDirection, Polygon3DImmutable poly)
        {
            if (zoneType != NBCCWindZoneTypeIndicator.RoofParallel2e && zoneType != NBCCWindZoneTypeIndicator.RoofParallel3e)
                throw new ArgumentException("Not a parallel roof zone.", "zoneType");
            return ExternalPressure(windDirection, poly, zoneType == NBCCWindZoneTypeIndicator.RoofParallel2e ? parallel2eCpCg : parallel3eCpCg);
        }

        /// <summary>
        /// The internal pressures of the wind direction, the positive one first.
        /// </summary>
        public IEnumerable<NBCCWindPressure> CalcInternalPressures(Direction windDirection, Polygon3DImmutable poly)
        {
            return new[]
            {
                Pressure(LoadCaseTypeUtilities.GetPositiveInternalWindLoadCaseComponentType(windDirection), poly, internalCpPositive * internalCg),
                Pressure(LoadCaseTypeUtilities.GetNegativeInternalWindLoadCaseComponentType(windDirection), poly, internalCpNegative * internalCg),
            };
        }

        private NBCCWindPressure ExternalPressure(Direction windDirection, Polygon3DImmutable poly, float cpCg)
        {
            LoadCaseComponent component = cpCg > 0
                ? LoadCaseTypeUtilities.GetPositiveExternalWindLoadCaseComponentType(windDirection)
                : LoadCaseTypeUtilities.GetNegativeExternalWindLoadCaseComponentType(windDirection);
            return Pressure(component, poly, cpCg);
        }

        private NBCCWindPressure Pressure(LoadCaseComponent component, Polygon3DImmutable poly, float cpCg)
        {
            var debugInfo = new Hashtable();
            float iw = (float)loadingStandardProperties.ImportanceWindStr;
            float q = loadingStandardProperties.GetWindVelocityPressure();
            float ce = CalcExposureFactor(poly);
            float ct = (float)loadingStandardProperties.TopographicFactorWind;
            debugInfo["Iw - Importance Factor"] = iw;
            debugInfo["q - Velocity Pressure"] = q;
            debugInfo["Ce - Exposure Factor"] = ce;
            debugInfo["Ct - Topographic Factor"] = ct;
            debugInfo["CpCg - Pressure and Gust Factor"] = cpCg;
            return new NBCCWindPressure(component, iw * q * ce * ct * cpCg, new PressureGeometry(poly), debugInfo);
        }

        /// <summary>
        /// Ce at the polygon's mean height: (h/10)^0.2, at least 0.9, on open terrain;
        /// 0.7 (h/12)^0.3, at least 0.7, on rough terrain.
        /// </summary>
        internal float CalcExposureFactor(Polygon3DImmutable poly)
        {
            float meanHeight = poly.Vertices.Average(v => (float)v.Z);
            float h = Math.Max(minimumReferenceHeightInMeters, UnitsFactory.DefaultInstance.InternalToDistance(meanHeight, LengthUnits.Meters));
            if (loadingStandardProperties.Terrain == TerrainType.Rough)
                return Math.Max(0.7f, 0.7f * (float)Math.Pow(h / 12.0, 0.3));
            return Math.Max(0.9f, (float)Math.Pow(h / 10.0, 0.2));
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
