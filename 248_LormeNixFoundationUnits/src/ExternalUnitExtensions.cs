using System;

namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Converts between the text of a value in an external unit (as a user types or reads it) and
    /// the internal value, as <see cref="UnitsAPI"/> does.
    /// </summary>
    public static class ExternalUnitExtensions
    {
        public static bool ConvertToInternal<TMeasurementUnit>(this string stringValue, ExternalUnit<TMeasurementUnit> externalUnit, out float value)
            where TMeasurementUnit : struct, IComparable
        {
            return UnitsAPI.ConvertToInternal(stringValue, externalUnit, out value);
        }

        public static string ConvertToExternal<TMeasurementUnit>(this float internalValue, ExternalUnit<TMeasurementUnit> externalUnit)
            where TMeasurementUnit : struct, IComparable
        {
            return UnitsAPI.ConvertToExternal(internalValue, externalUnit);
        }
    }
}
