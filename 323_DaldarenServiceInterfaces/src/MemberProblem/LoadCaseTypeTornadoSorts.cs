using LormeNix.LoadingDefinitions;

namespace Daldaren.Engineering
{
    /// <summary>
    /// The secondary wind and tornado sorts part 208's filter and labeler call.
    /// </summary>
    public static partial class LoadCaseTypeUtilities
    {
        public static bool IsSecondaryWindLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Wind_Secondary_Envelope_ExtPos_IntPos && type <= LoadCaseType.Wind_Secondary_Envelope_ExtNeg_IntNeg;
        }

        /// <summary>
        /// The tornado cases of one wind direction (cardinal or intercardinal).
        /// </summary>
        public static bool IsPrimaryTornadoLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Tornado_Primary_North && type <= LoadCaseType.Tornado_Primary_NorthWest;
        }

        /// <summary>
        /// The primary tornado kinds of the four diagonal directions.
        /// </summary>
        public static bool IsPrimaryTornadoIntercardinalLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Tornado_Primary_NorthEast && type <= LoadCaseType.Tornado_Primary_NorthWest;
        }

        /// <summary>
        /// The tornado kinds that are not tied to a wind direction (the tornado speed and
        /// pressure-drop cases).
        /// </summary>
        public static bool IsStandardTornadoLoadCaseType(this LoadCaseType type)
        {
            return type >= LoadCaseType.Tornado_SPGN_Vz && type <= LoadCaseType.Tornado_I_Vrz;
        }
    }
}
