/*
 * Converts unary operators of DevExpress criteria filtering to and from the wrapper enum.
 * BitwiseNot, IsNull, Minus and Not are matched by name, and in both directions the default branch
 * turns every other value into Plus.
 */
using DevExpress.Data.Filtering;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class UnaryOperatorTypeConverter
    {
        internal static LormeNixDevExUnaryOperatorType ConvertFromDevExpress(this UnaryOperatorType toConvert)
        {
            switch (toConvert)
            {
                case UnaryOperatorType.BitwiseNot:
                    return LormeNixDevExUnaryOperatorType.BitwiseNot;
                case UnaryOperatorType.IsNull:
                    return LormeNixDevExUnaryOperatorType.IsNull;
                case UnaryOperatorType.Minus:
                    return LormeNixDevExUnaryOperatorType.Minus;
                case UnaryOperatorType.Not:
                    return LormeNixDevExUnaryOperatorType.Not;
                // Plus itself, and any value not among the four listed, lands here. For example,
                // UnaryOperatorType.Plus returns the wrapper Plus through this branch.
                default:
                    return LormeNixDevExUnaryOperatorType.Plus;
            }
        }

        /// <summary>
        /// This direction is named ConvertToDevExpress, so calls read
        /// wrapperValue.ConvertToDevExpress().
        /// </summary>
        internal static UnaryOperatorType ConvertToDevExpress(this LormeNixDevExUnaryOperatorType toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExUnaryOperatorType.BitwiseNot:
                    return UnaryOperatorType.BitwiseNot;
                case LormeNixDevExUnaryOperatorType.IsNull:
                    return UnaryOperatorType.IsNull;
                case LormeNixDevExUnaryOperatorType.Minus:
                    return UnaryOperatorType.Minus;
                case LormeNixDevExUnaryOperatorType.Not:
                    return UnaryOperatorType.Not;
                default:
                    return UnaryOperatorType.Plus;
            }
        }
    }
}
