using System;

namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Converts a double from a unit to the internal unit of its measurement type, as
    /// <see cref="FloatUnitExtensions"/> does for a float (part 168 converts parsed lengths and pitches so).
    /// </summary>
    public static class DoubleUnitExtensions
    {
        public static double ConvertToInternal(this double externalValue, Enum externalMeasurementUnit)
        {
            return UnitsAPI.ConvertToInternal<double>(externalValue, externalMeasurementUnit);
        }
    }
}
