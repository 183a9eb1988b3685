using System;
using LormeNix.LoadingDefinitions;

namespace Daldaren.Engineering
{
    /// <summary>
    /// Sorts and names the load case kinds a loading standard offers (parts 208 and 209 filter and
    /// label them through it).
    /// </summary>
    public static partial class LoadCaseTypeUtilities
    {
        /// <summary>
        /// The kinds the enumeration names; any other value is not a standard kind.
        /// </summary>
        public static bool IsStandardLoadCaseType(this LoadCaseType type)
        {
            return Enum.IsDefined(typeof(LoadCaseType), type);
        }

        public static bool IsSnowLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Snow_S && type <= LoadCaseType.LuSnow;
        }

        /// <summary>
        /// The wind kinds: wind, cladding wind, the primary and alternative primary cases, the
        /// secondary envelopes and the transfer envelopes.
        /// </summary>
        public static bool IsWindLoadCaseType(this LoadCaseType type)
        {
            return type == LoadCaseType.Wind_W || type == LoadCaseType.CladdingWind_Wa
                || (type >= LoadCaseType.Wind_Primary_North && type <= LoadCaseType.Wind_Secondary_Envelope_ExtNeg_IntNeg)
                || type.IsTransferWindLoadCaseType();
        }

        /// <summary>
        /// The four transfer (LT) wind envelopes, one for each external and internal sign pair.
        /// </summary>
        public static bool IsTransferWindLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Wind_Secondary_LT_Envelope_ExtPos_IntPos && type <= LoadCaseType.Wind_Secondary_LT_Envelope_ExtNeg_IntNeg;
        }

        public static bool IsTornadoLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Tornado_SPGN_Vz && type <= LoadCaseType.Tornado_I_Vrz;
        }

        public static bool IsPrimaryWindLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Wind_Primary_North && type <= LoadCaseType.Wind_Primary_NorthWest;
        }

        public static bool IsAlternativePrimaryWindLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Wind_AlternativePrimary_North && type <= LoadCaseType.Wind_AlternativePrimary_NorthWest;
        }

        /// <summary>
        /// The primary wind kinds of the four diagonal directions (north-east, south-east,
        /// south-west, north-west).
        /// </summary>
        public static bool IsPrimaryWindIntercardinalLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Wind_Primary_NorthEast && type <= LoadCaseType.Wind_Primary_NorthWest;
        }

        public static bool IsAlternativePrimaryWindIntercardinalLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Wind_AlternativePrimary_NorthEast && type <= LoadCaseType.Wind_AlternativePrimary_NorthWest;
        }

        /// <summary>
        /// The kind's name in words, its symbol or direction last in brackets: Snow_S is
        /// "Snow (S)", Wind_Primary_North "Wind Primary (North)".
        /// </summary>
        public static string GetDescription(this LoadCaseType type)
        {
            string name = type.ToString();
            int last = name.LastIndexOf('_');
            if (last < 0)
                return name;
            return name.Substring(0, last).Replace('_', ' ') + " (" + name.Substring(last + 1) + ")";
        }

        public static string GetHelpText(this LoadCaseType type)
        {
            return GetDescription(type);
        }

        /// <summary>
        /// The wind case of the given plan direction whose pressure on the outside of the
        /// envelope is positive (towards the surface) or negative (suction).
        /// </summary>
        public static LoadCaseComponent GetPositiveExternalWindLoadCaseComponentType(LormeNix.DisplayProperties.Direction windDirection)
        {
            return WindCase("Wind_Primary_Plan", windDirection, "_Pos");
        }

        public static LoadCaseComponent GetNegativeExternalWindLoadCaseComponentType(LormeNix.DisplayProperties.Direction windDirection)
        {
            return WindCase("Wind_Primary_Plan", windDirection, "_Neg");
        }

        public static LoadCaseComponent GetPositiveInternalWindLoadCaseComponentType(LormeNix.DisplayProperties.Direction windDirection)
        {
            return WindCase("Wind_Internal_Plan", windDirection, "_Pos");
        }

        public static LoadCaseComponent GetNegativeInternalWindLoadCaseComponentType(LormeNix.DisplayProperties.Direction windDirection)
        {
            return WindCase("Wind_Internal_Plan", windDirection, "_Neg");
        }

        /// <summary>
        /// The first load case of a kind, the one a user load of that kind is put on (part 087): a
        /// snow kind's balanced snow, a primary wind kind's positive external case of its direction
        /// (Wind_Primary_North's Wind_Primary_PlanNorth_Pos), another wind kind's wind case; any
        /// other kind the case of its name, else the other load case.
        /// </summary>
        public static LoadCaseComponent GetFirstLoadCaseComponent(LoadCaseType type)
        {
            if (type.IsSnowLoadCaseType())
                return LoadCaseComponent.RoofSnow;
            if (type.IsPrimaryWindLoadCaseType() || type.IsAlternativePrimaryWindLoadCaseType())
            {
                string name = type.ToString();
                var direction = (LormeNix.DisplayProperties.Direction)Enum.Parse(typeof(LormeNix.DisplayProperties.Direction), name.Substring(name.LastIndexOf('_') + 1));
                return GetPositiveExternalWindLoadCaseComponentType(direction);
            }
            if (type.IsWindLoadCaseType())
                return LoadCaseComponent.Wind;
            LoadCaseComponent component;
            return Enum.TryParse(type.ToString(), out component) ? component : LoadCaseComponent.LOADCASE_COMPONENT_OTHER;
        }

        /// <summary>
        /// Only the eight compass directions have wind cases; any other direction throws.
        /// </summary>
        private static LoadCaseComponent WindCase(string prefix, LormeNix.DisplayProperties.Direction windDirection, string sign)
        {
            LoadCaseComponent component;
            if (!Enum.TryParse(prefix + windDirection + sign, out component))
                throw new ArgumentException("No wind case for direction " + windDirection + ".", "windDirection");
            return component;
        }
    }
}
