/*
 * Converts text wrapping between DevExpress.Utils.WordWrap and the LormeNixDevExWordWrap wrapper,
 * matching Default, NoWrap and Wrap by name in both directions.
 */
using DevExpress.Utils;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class WordWrapEnumConverter
    {
        /// <summary>
        /// Each case returns at once, so the order of the cases has no effect.
        /// </summary>
        internal static LormeNixDevExWordWrap ConvertFromDevExpress(this WordWrap toConvert)
        {
            switch (toConvert)
            {
                case WordWrap.Default:
                    return LormeNixDevExWordWrap.Default;
                case WordWrap.NoWrap:
                    return LormeNixDevExWordWrap.NoWrap;
                case WordWrap.Wrap:
                    return LormeNixDevExWordWrap.Wrap;
            }
            // An unmatched value becomes Default rather than NoWrap or Wrap.
            return LormeNixDevExWordWrap.Default;
        }

        internal static WordWrap ConvertFromLormeNix(this LormeNixDevExWordWrap toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExWordWrap.Default:
                    return WordWrap.Default;
                case LormeNixDevExWordWrap.NoWrap:
                    return WordWrap.NoWrap;
                case LormeNixDevExWordWrap.Wrap:
                    return WordWrap.Wrap;
            }
            // Undefined wrapper values also become WordWrap.Default.
            return WordWrap.Default;
        }
    }
}
