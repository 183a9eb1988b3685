/*
 * Converts vertical alignment between DevExpress.Utils.VertAlignment and the
 * LormeNixDevExVertAlignment wrapper, matching Default, Top, Center and Bottom by name in both
 * directions. Callers invoke value.CovnertFromDevExpress() on a VertAlignment and
 * value.ConvertFromLormeNix() on the wrapper.
 */
using DevExpress.Utils;

namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// The vertical alignment converter.
    /// </summary>
    internal static class LormeNixDevExVertAlignmentConverter
    {
        /// <summary>
        /// The convert from devexpress.
        /// </summary>
        /// <param name="toConvert">
        /// The convert.
        /// </param>
        /// <returns>
        /// The LormeNixDevExVertAlignment.
        /// </returns>
        internal static LormeNixDevExVertAlignment CovnertFromDevExpress(this VertAlignment toConvert)
        {
            switch (toConvert)
            {
                // Default is matched explicitly, so it maps to its counterpart without relying on
                // the fallback, which returns the same member.
                case VertAlignment.Default:
                    return LormeNixDevExVertAlignment.Default;
                case VertAlignment.Top:
                    return LormeNixDevExVertAlignment.Top;
                case VertAlignment.Center:
                    return LormeNixDevExVertAlignment.Center;
                case VertAlignment.Bottom:
                    return LormeNixDevExVertAlignment.Bottom;
            }

            // Any value outside the four cases, such as an integer cast to VertAlignment, becomes
            // Default.
            return LormeNixDevExVertAlignment.Default;
        }

        /// <summary>
        /// The convert from lormenix.
        /// </summary>
        /// <param name="toConvert">
        /// The convert.
        /// </param>
        /// <returns>
        /// The DevExpress.Utils.VertAlignment.
        /// </returns>
        internal static VertAlignment ConvertFromLormeNix(this LormeNixDevExVertAlignment toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExVertAlignment.Default:
                    return VertAlignment.Default;
                case LormeNixDevExVertAlignment.Top:
                    return VertAlignment.Top;
                case LormeNixDevExVertAlignment.Center:
                    return VertAlignment.Center;
                case LormeNixDevExVertAlignment.Bottom:
                    return VertAlignment.Bottom;
            }

            // The reverse direction falls back to VertAlignment.Default, so both sides agree on
            // the default.
            return VertAlignment.Default;
        }
    }
}
