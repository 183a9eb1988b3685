/*
 * Converts the And/Or group operator of DevExpress criteria filtering to and from the wrapper
 * enum. Only And is matched by a case, and the default branch turns every other value into Or.
 */
using DevExpress.Data.Filtering;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class GroupOperatorTypeConverter
    {
        internal static LormeNixDevExGroupOperatorType ConvertFromDevExpress(this GroupOperatorType toConvert)
        {
            switch (toConvert)
            {
                case GroupOperatorType.And:
                    return LormeNixDevExGroupOperatorType.And;
                // Or and any undefined value both land here.
                default:
                    return LormeNixDevExGroupOperatorType.Or;
            }
        }

        internal static GroupOperatorType ConvertToDevExpress(this LormeNixDevExGroupOperatorType toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExGroupOperatorType.And:
                    return GroupOperatorType.And;
                default:
                    return GroupOperatorType.Or;
            }
        }
    }
}
