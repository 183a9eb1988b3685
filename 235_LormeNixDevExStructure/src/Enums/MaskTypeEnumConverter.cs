/*
 * Converts editor mask kinds between DevExpress.XtraEditors.Mask.MaskType and the
 * LormeNixDevExMaskType wrapper in both directions. It matches Custom, DateTime,
 * DateTimeAdvancingCaret, None, Numeric, RegEx, Regular and Simple by name, so those eight members
 * round-trip unchanged. Both methods fall back to Simple, not None, for a value that none of the
 * cases name.
 */
using DevExpress.XtraEditors.Mask;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class MaskTypeEnumConverter
    {
        /// <summary>
        /// The switch returns on the first matching case, so the listing order has no effect. A
        /// member added to MaskType needs a case here and in ConvertFromLormeNix.
        /// </summary>
        internal static LormeNixDevExMaskType ConvertFromDevExpress(this MaskType toConvert)
        {
            switch (toConvert)
            {
                case MaskType.Custom:
                    return LormeNixDevExMaskType.Custom;
                case MaskType.DateTime:
                    return LormeNixDevExMaskType.DateTime;
                case MaskType.DateTimeAdvancingCaret:
                    return LormeNixDevExMaskType.DateTimeAdvancingCaret;
                case MaskType.None:
                    return LormeNixDevExMaskType.None;
                case MaskType.Numeric:
                    return LormeNixDevExMaskType.Numeric;
                case MaskType.RegEx:
                    return LormeNixDevExMaskType.RegEx;
                case MaskType.Regular:
                    return LormeNixDevExMaskType.Regular;
                case MaskType.Simple:
                    return LormeNixDevExMaskType.Simple;
            }
            // An undefined value, such as an integer cast to MaskType, comes back as Simple.
            return LormeNixDevExMaskType.Simple;
        }

        internal static MaskType ConvertFromLormeNix(this LormeNixDevExMaskType toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExMaskType.Custom:
                    return MaskType.Custom;
                case LormeNixDevExMaskType.DateTime:
                    return MaskType.DateTime;
                case LormeNixDevExMaskType.DateTimeAdvancingCaret:
                    return MaskType.DateTimeAdvancingCaret;
                case LormeNixDevExMaskType.None:
                    return MaskType.None;
                case LormeNixDevExMaskType.Numeric:
                    return MaskType.Numeric;
                case LormeNixDevExMaskType.RegEx:
                    return MaskType.RegEx;
                case LormeNixDevExMaskType.Regular:
                    return MaskType.Regular;
                case LormeNixDevExMaskType.Simple:
                    return MaskType.Simple;
            }
            // Mirrors the Simple fallback of the other direction.
            return MaskType.Simple;
        }
    }
}
