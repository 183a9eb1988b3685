/*
 * Holds, for each building code family, the load duration factors accepted for each load type.
 * Callers can then check whether a factor matches the code. GetValuesOf maps a building code to a
 * shared US table, a shared Canadian table, or a fresh empty table. Lookups are keyed by the
 * load-type string constants. A load type missing from a table counts as undefined rather than as
 * a mismatch.
 */
using Lormenix.Design;
using System.Collections.Generic;
using System.Linq;

namespace RallaVia
{
    /// <summary>
    /// This list is organized by building code to ensure we use correct load duration factor values <br />
    /// EX: for Canadian Wind Load = correct factor is 1.15 (not 1.6 as in US) and dead load is 0.65
    /// </summary>
    internal class BuildingCodeLoadDurationValues
    {
        public const string DEAD_LOAD_TYPE = "Dead";
        public const string LIVE_LOAD_TYPE = "Live";
        public const string ROOF_LIVE_LOAD_TYPE = "RoofLive";
        public const string SEISMIC_LOAD_TYPE = "Seismic";
        public const string SNOW_LOAD_TYPE = "Snow";
        public const string WIND_LOAD_TYPE = "Wind";

        /// <summary>
        /// Keys are the load-type constants; each list holds every factor accepted for that type.
        /// </summary>
        private Dictionary<string, List<float>> loadDurationValues;
        private BuildingCodeLoadDurationValues(Dictionary<string, List<float>> loadDurationValues)
        {
            this.loadDurationValues = loadDurationValues;
        }
        /// <summary>
        /// Throws KeyNotFoundException for a load type the table lacks; IsUndefinedOrMatching
        /// avoids this.
        /// </summary>
        public List<float> this[string loadType] { get => loadDurationValues[loadType]; }

        public bool MatchBuildingCodeValue(float value, string loadType)
        {
            // Accepts the factor either as a ratio or as a percentage. For example, 115 gives
            // 115/100 = 1.15, which matches the US snow entry. Comparison is exact float equality,
            // so 1.149 does not match. Throws for a missing load type.
            return loadDurationValues[loadType].Contains(value) || loadDurationValues[loadType].Contains(value / 100);
        }
        public bool IsUndefinedOrMatching(float value, string loadType)
        {
            // A missing type counts as a pass. Canadian RoofLive, Seismic under either code, and
            // everything under Empty return true.
            if (!loadDurationValues.ContainsKey(loadType)) return true;
            else return MatchBuildingCodeValue(value, loadType);
        }
        private static CanadianValues canadianBuildingCodeValues;
        public static BuildingCodeLoadDurationValues CAN
        {
            get
            {
                // Created on first access and then reused for every later call.
                if (canadianBuildingCodeValues == null) canadianBuildingCodeValues = new CanadianValues();
                return canadianBuildingCodeValues;
            }
        }
        private static UsValues usBuildingCodeValues;
        public static BuildingCodeLoadDurationValues US
        {
            get
            {
                if (usBuildingCodeValues == null) usBuildingCodeValues = new UsValues();
                return usBuildingCodeValues;
            }
        }
        
        public static BuildingCodeLoadDurationValues GetValuesOf(BuildingCodeType buildingCode)
        {
            switch (buildingCode)
            {
                case BuildingCodeType.ASCE_3_02:
                case BuildingCodeType.IBC_2_03:
                case BuildingCodeType.IBC_2_06:
                case BuildingCodeType.IBC_2_09:
                case BuildingCodeType.IBC_2_12:
                case BuildingCodeType.IBC_2_15:
                case BuildingCodeType.NDS_12:
                case BuildingCodeType.NDS_15:
                case BuildingCodeType.WSD_21:
                case BuildingCodeType.WSD_24:
                case BuildingCodeType.WSD_27:
                case BuildingCodeType.WSD_30:
                    return US;
                case BuildingCodeType.BC_070:
                case BuildingCodeType.BC_101:
                case BuildingCodeType.NBC:
                case BuildingCodeType.NBC_14:
                    return CAN;
                // Unlisted codes get a new Empty each call, with which every IsUndefinedOrMatching
                // check passes.
                default:
                    return new Empty();
            }
        }

        private class CanadianValues : BuildingCodeLoadDurationValues
        {
            /// <summary>
            /// Canadian table: wind is 1.15 and dead is 0.65. There is no RoofLive or Seismic
            /// entry.
            /// </summary>
            public CanadianValues() :
                base(new Dictionary<string, List<float>> {
                    { DEAD_LOAD_TYPE, new List<float> { 0.65f } },
                    { LIVE_LOAD_TYPE, new List<float>{ 1f } },
                    { SNOW_LOAD_TYPE, new List<float>{ 1f } },
                    { WIND_LOAD_TYPE, new List<float>{ 1.15f } }
                })
            { }
        }

        private class UsValues : BuildingCodeLoadDurationValues
        {
            /// <summary>
            /// US table: snow accepts both 1 and 1.15, and there is no Seismic entry.
            /// </summary>
            public UsValues() :
                base(new Dictionary<string, List<float>> {
                    { DEAD_LOAD_TYPE, new List<float> { 0.9f } },
                    { LIVE_LOAD_TYPE, new List<float>{ 1f } },
                    { SNOW_LOAD_TYPE, new List<float>{ 1f, 1.15f } },
                    { ROOF_LIVE_LOAD_TYPE, new List<float>{ 1.25f } },
                    { WIND_LOAD_TYPE, new List<float>{ 1.6f } }
                })
            { }
        }
        private class Empty : BuildingCodeLoadDurationValues
        {
            public Empty() : base(new Dictionary<string, List<float>>()) { }
        }
    }
}
