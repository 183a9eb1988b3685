using Daldaren.Shared;

namespace LormeNix.PlugIn.PanelUtils
{
    /// <summary>
    /// Unit conversions of model values for the panel output files.
    /// </summary>
    public static class ConvertUtils
    {
        /// <summary>A model (internal) distance in inches.</summary>
        public static float GetInches(this Units units, float distance)
        {
            return units.InternalToDistance(distance, Units.LengthUnits.Inches);
        }

        /// <summary>
        /// A model (internal) distance as the user's display units write it, without the unit label
        /// (the output's columns name their units).
        /// </summary>
        public static string ConvertDistance(Units units, float distance)
        {
            return units.InternalToDisplayString(distance, Units.Type.Distance, false);
        }

        /// <summary>A length in inches in millimetres (25.4 to the inch): part 103 names its metric
        /// board sizes by them.</summary>
        public static float InchesToMM(float inches)
        {
            return inches * 25.4f;
        }
    }
}
