/*
 * Parses text as a float using invariant-culture number formatting.
 */
using System.Globalization;

namespace LormeNix.Materials.ModelProvider
{
    internal static class To
    {
        public static float Float(string s)
        {
            var result = 0.0f;
            // The TryParse result is ignored, so unparseable or null input returns 0.
            float.TryParse(s, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out result);
            return result; 
        }
    }
}
