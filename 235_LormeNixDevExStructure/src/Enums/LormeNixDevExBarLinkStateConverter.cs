/*
 * Converts bar link state flags between DevExpress's BarLinkState and LormeNixDevExBarLinkState.
 * Both directions build the result bit by bit: they start from Normal and, for each of eight named
 * flags, OR in the matching target flag when HasFlag finds it in the input. Matching is by name,
 * so the two enums' bit values may differ. Input bits not covered by any of the eight flags are
 * not carried over.
 */
using DevExpress.XtraBars.ViewInfo;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class LormeNixDevExBarLinkStateConverter
    {
        /// <summary>
        /// Worked example: Highlighted | Pressed yields Normal | Highlighted | Pressed. HasFlag
        /// needs every bit of the tested flag to be set, so a combined input only contributes the
        /// flags it fully contains.
        /// </summary>
        internal static LormeNixDevExBarLinkState ConvertFromDevExpress(
            this BarLinkState toConvert)
        {
            // Because the result is seeded with Normal and only ever ORed, Normal's bits are in
            // every result, whatever the input holds.
            var converted = LormeNixDevExBarLinkState.Normal;
            if (toConvert.HasFlag(BarLinkState.Normal))
            {
                converted |= LormeNixDevExBarLinkState.Normal;
            }
            if (toConvert.HasFlag(BarLinkState.Highlighted))
            {
                converted |= LormeNixDevExBarLinkState.Highlighted;
            }
            if (toConvert.HasFlag(BarLinkState.Pressed))
            {
                converted |= LormeNixDevExBarLinkState.Pressed;
            }
            if (toConvert.HasFlag(BarLinkState.Selected))
            {
                converted |= LormeNixDevExBarLinkState.Selected;
            }
            if (toConvert.HasFlag(BarLinkState.Checked))
            {
                converted |= LormeNixDevExBarLinkState.Checked;
            }
            if (toConvert.HasFlag(BarLinkState.Disabled))
            {
                converted |= LormeNixDevExBarLinkState.Disabled;
            }
            if (toConvert.HasFlag(BarLinkState.DropDownHighlighted))
            {
                converted |= LormeNixDevExBarLinkState.DropDownHighlighted;
            }
            if (toConvert.HasFlag(BarLinkState.DropDownPressed))
            {
                converted |= LormeNixDevExBarLinkState.DropDownPressed;
            }

            return converted;
        }

        /// <summary>
        /// Mirror of ConvertFromDevExpress with the two enums' roles swapped. The same eight flags
        /// are tested in the same order; since OR does not depend on order, the order does not
        /// change the result.
        /// </summary>
        internal static BarLinkState ConvertFromLormeNix(
            this LormeNixDevExBarLinkState toConvert)
        {
            var converted = BarLinkState.Normal;
            if (toConvert.HasFlag(LormeNixDevExBarLinkState.Normal))
            {
                converted |= BarLinkState.Normal;
            }
            if (toConvert.HasFlag(LormeNixDevExBarLinkState.Highlighted))
            {
                converted |= BarLinkState.Highlighted;
            }
            if (toConvert.HasFlag(LormeNixDevExBarLinkState.Pressed))
            {
                converted |= BarLinkState.Pressed;
            }
            if (toConvert.HasFlag(LormeNixDevExBarLinkState.Selected))
            {
                converted |= BarLinkState.Selected;
            }
            if (toConvert.HasFlag(LormeNixDevExBarLinkState.Checked))
            {
                converted |= BarLinkState.Checked;
            }
            if (toConvert.HasFlag(LormeNixDevExBarLinkState.Disabled))
            {
                converted |= BarLinkState.Disabled;
            }
            if (toConvert.HasFlag(LormeNixDevExBarLinkState.DropDownHighlighted))
            {
                converted |= BarLinkState.DropDownHighlighted;
            }
            if (toConvert.HasFlag(LormeNixDevExBarLinkState.DropDownPressed))
            {
                converted |= BarLinkState.DropDownPressed;
            }

            return converted;
        }
    }
}
