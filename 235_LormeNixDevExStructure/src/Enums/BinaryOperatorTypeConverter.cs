/*
 * Converts binary filter operators between DevExpress's BinaryOperatorType and
 * LormeNixDevExBinaryOperatorType by member name, using two extension switches. Fourteen operators
 * are handled: the bitwise, arithmetic and comparison ones. In the forward direction Plus has no
 * case of its own and is reached through default. As a result, both directions collapse unknown
 * input onto Plus.
 */
using DevExpress.Data.Filtering;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class BinaryOperatorTypeConverter
    {
        /// <summary>
        /// Has thirteen explicit cases; Plus and any unlisted value fall to default. For example,
        /// BinaryOperatorType.Modulo returns Modulo, while an integer cast to BinaryOperatorType
        /// that matches no case returns Plus.
        /// </summary>
        internal static LormeNixDevExBinaryOperatorType ConvertFromDevExpress(
            this BinaryOperatorType toConvert)
        {
            switch (toConvert)
            {
                case BinaryOperatorType.BitwiseAnd:
                    return LormeNixDevExBinaryOperatorType.BitwiseAnd;
                case BinaryOperatorType.BitwiseOr:
                    return LormeNixDevExBinaryOperatorType.BitwiseOr;
                case BinaryOperatorType.BitwiseXor:
                    return LormeNixDevExBinaryOperatorType.BitwiseXor;
                case BinaryOperatorType.Divide:
                    return LormeNixDevExBinaryOperatorType.Divide;
                case BinaryOperatorType.Equal:
                    return LormeNixDevExBinaryOperatorType.Equal;
                case BinaryOperatorType.Greater:
                    return LormeNixDevExBinaryOperatorType.Greater;
                case BinaryOperatorType.GreaterOrEqual:
                    return LormeNixDevExBinaryOperatorType.GreaterOrEqual;
                case BinaryOperatorType.Less:
                    return LormeNixDevExBinaryOperatorType.Less;
                case BinaryOperatorType.LessOrEqual:
                    return LormeNixDevExBinaryOperatorType.LessOrEqual;
                case BinaryOperatorType.Minus:
                    return LormeNixDevExBinaryOperatorType.Minus;
                case BinaryOperatorType.Modulo:
                    return LormeNixDevExBinaryOperatorType.Modulo;
                case BinaryOperatorType.Multiply:
                    return LormeNixDevExBinaryOperatorType.Multiply;
                case BinaryOperatorType.NotEqual:
                    return LormeNixDevExBinaryOperatorType.NotEqual;
                // Catch-all: besides Plus itself, every operator missing from the cases above
                // lands here. After conversion such operators cannot be told apart from Plus.
                default:
                    return LormeNixDevExBinaryOperatorType.Plus;
            }
        }

        /// <summary>
        /// Inverse of ConvertFromDevExpress: each of the fourteen listed LormeNix members maps to
        /// the DevExpress member of the same name. A LormeNix value converted to DevExpress and
        /// back therefore comes out unchanged.
        /// </summary>
        internal static BinaryOperatorType ConvertToDevExpress(
            this LormeNixDevExBinaryOperatorType toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExBinaryOperatorType.BitwiseAnd:
                    return BinaryOperatorType.BitwiseAnd;
                case LormeNixDevExBinaryOperatorType.BitwiseOr:
                    return BinaryOperatorType.BitwiseOr;
                case LormeNixDevExBinaryOperatorType.BitwiseXor:
                    return BinaryOperatorType.BitwiseXor;
                case LormeNixDevExBinaryOperatorType.Divide:
                    return BinaryOperatorType.Divide;
                case LormeNixDevExBinaryOperatorType.Equal:
                    return BinaryOperatorType.Equal;
                case LormeNixDevExBinaryOperatorType.Greater:
                    return BinaryOperatorType.Greater;
                case LormeNixDevExBinaryOperatorType.GreaterOrEqual:
                    return BinaryOperatorType.GreaterOrEqual;
                case LormeNixDevExBinaryOperatorType.Less:
                    return BinaryOperatorType.Less;
                case LormeNixDevExBinaryOperatorType.LessOrEqual:
                    return BinaryOperatorType.LessOrEqual;
                case LormeNixDevExBinaryOperatorType.Minus:
                    return BinaryOperatorType.Minus;
                case LormeNixDevExBinaryOperatorType.Modulo:
                    return BinaryOperatorType.Modulo;
                case LormeNixDevExBinaryOperatorType.Multiply:
                    return BinaryOperatorType.Multiply;
                case LormeNixDevExBinaryOperatorType.NotEqual:
                    return BinaryOperatorType.NotEqual;
                // Plus is stacked on default, so an out-of-range LormeNix value is also sent to
                // BinaryOperatorType.Plus rather than throwing.
                case LormeNixDevExBinaryOperatorType.Plus:
                default:
                    return BinaryOperatorType.Plus;
            }
        }
    }
}
