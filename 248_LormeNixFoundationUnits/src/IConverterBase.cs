using System;

namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Non-generic interface for unit converters.
    /// </summary>
    public interface IConverterBase
    {
        /// <summary>
        /// Identifies which measurement unit enum the Enum arguments below are expected to belong
        /// to.
        /// </summary>
        MeasurementType MeasurementType { get; }

        /// <summary>
        /// Converts a value (in internal units) to the string representation for display
        /// </summary>
        /// <param name="internalValue"></param>
        /// <param name="measurementUnit">The measurement unit to use when converting the value from internal unit to display.</param>
        /// <param name="precision">The hint to use to format the string.</param>
        /// <param name="displayFormat">original format symbol (use to create external formatting)</param>
        /// <returns>A display-friendly string representation of the value.</returns>
        string ConvertToString(object internalValue, Enum measurementUnit, int precision, DisplayFormat displayFormat);

        /// <summary>
        /// Converts a string to a value in the internal unit.
        /// </summary>
        /// <param name="externalValue">The value to convert. This value requires a numeric value and an optional symbol for the measurement unit. </param>
        /// <param name="measurementUnit">The measurement unit of the value/measurement unit pair to use</param>
        /// <returns>Numeric value in the internal units of the library.</returns>
        object ConvertToInternal(string externalValue, Enum measurementUnit);
    }
}
