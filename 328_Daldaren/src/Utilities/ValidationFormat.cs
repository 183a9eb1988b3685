using System;

namespace Daldaren.Utilities
{
    /// <summary>
    /// Number formatting for comparisons (part 082's approximate vectors, part 332's validations).
    /// </summary>
    public static class ValidationFormat
    {
        /// <summary>
        /// The value rounded to the given number of decimal places.
        /// </summary>
        public static float RoundToDecimalPlace(float value, int decimalPlaces)
        {
            return (float)Math.Round(value, decimalPlaces);
        }
    }
}
