/*
 * Translates column auto-filter conditions between DevExpress's AutoFilterCondition and the
 * LormeNix enum through a pair of extension methods. Members are matched by name, so the two enums
 * need not share numeric values.
 */
using DevExpress.XtraGrid.Columns;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class AutoFilterConditionEnumConverter
    {
        /// <summary>
        /// Maps Contains, Default, Equals and Like one to one. Any other value, such as an integer
        /// cast to the enum, falls through the switch and returns Default.
        /// </summary>
        internal static LormeNixDevExAutoFilterCondition ConvertFromDevExpress(
            this AutoFilterCondition toConvert)
        {
            switch (toConvert)
            {
                case AutoFilterCondition.Contains:
                    return LormeNixDevExAutoFilterCondition.Contains;
                case AutoFilterCondition.Default:
                    return LormeNixDevExAutoFilterCondition.Default;
                case AutoFilterCondition.Equals:
                    return LormeNixDevExAutoFilterCondition.Equals;
                case AutoFilterCondition.Like:
                    return LormeNixDevExAutoFilterCondition.Like;
            }

            return LormeNixDevExAutoFilterCondition.Default;
        }

        /// <summary>
        /// Reverse of ConvertFromDevExpress for the same four members, with the same Default
        /// fallback, so those four round-trip unchanged.
        /// </summary>
        internal static AutoFilterCondition ConvertFromLormeNix(
            this LormeNixDevExAutoFilterCondition toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExAutoFilterCondition.Contains:
                    return AutoFilterCondition.Contains;
                case LormeNixDevExAutoFilterCondition.Default:
                    return AutoFilterCondition.Default;
                case LormeNixDevExAutoFilterCondition.Equals:
                    return AutoFilterCondition.Equals;
                case LormeNixDevExAutoFilterCondition.Like:
                    return AutoFilterCondition.Like;
            }

            return AutoFilterCondition.Default;
        }
    }
}
