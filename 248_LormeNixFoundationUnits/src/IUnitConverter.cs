using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Converts between units of one measurement type. Every Enum argument is expected to be a unit
    /// of MeasurementType.
    /// </summary>
    public interface IUnitConverter
    {
        MeasurementType MeasurementType { get; }
    
        /// <summary>
        /// Converts directly between two units without going through the caller's internal values.
        /// </summary>
        object Convert(object value, Enum originalMeasurementUnit, Enum targetMeasurementUnit);
        #region Internal Units
        /// <summary>
        /// The reverse of ConvertToExternal: multiplying by a factor on the way out means dividing
        /// on the way in.
        /// </summary>
        object ConvertToInternal(object externalValue, Enum externalMeasurementUnit);

        /// <summary>
        /// Converts value expressed in its internal unit to the specified unit for display (or external) purposes
        /// </summary>
        /// <param name="internalValue"></param>
        /// <param name="externalMeasurementUnit"></param>
        /// <returns></returns>
        object ConvertToExternal(object internalValue, Enum externalMeasurementUnit);
        #endregion

        #region String Methods
        /// <summary>
        /// Parses a string of format [value] or [value][Symbol for assumed unit]
        /// Assumes measurement unit is unchanged in parsing process.
        /// </summary>
        /// <param name="stringValue">The string to parse of format [value] or [value][Symbol for assumed unit]</param>
        /// <param name="value">the double value in the current unit</param>
        /// <param name="measurementUnit">the current measurement unit</param>
        /// <returns>True if the conversion succeeded.</returns>
        bool TryParse(string stringValue, out object value, ref Enum measurementUnit);

        /// <summary>
        /// The unit is only a hint. A symbol in the text takes precedence, and the result is in the
        /// internal unit.
        /// </summary>
        bool ConvertToInternal(string stringValue, Enum measurementUnitHint, out object value);
        bool ConvertToInternal(string stringValue, IExternalUnit externalUnit, out object value);
        /// <summary>
        /// Tries the given unit formats when reading the text; success is reported in the return
        /// value, not by throwing.
        /// </summary>
        bool ConvertToInternal(string stringValue, Enum measurementUnitHint, IEnumerable<UnitFormat> unitFormats, out object value);

        /// <summary>
        /// The hint, when given, overrides parts of the external unit such as precision or display
        /// format for this call only.
        /// </summary>
        string ConvertToExternal(object internalValue, IExternalUnit externalUnit, IUnitFormatHint hint = null);
        #endregion
    }

    /// <summary>
    /// Typed version of IUnitConverter for numeric structs, avoiding object boxing in calls.
    /// </summary>
    public interface IUnitConverter<TMeasurementVariableType> : IUnitConverter where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
    {
        TMeasurementVariableType Convert(TMeasurementVariableType value, Enum originalMeasurementUnit, Enum targetMeasurementUnit);

        #region Internal Units
        TMeasurementVariableType ConvertToInternal(TMeasurementVariableType externalValue, Enum externalMeasurementUnit);

        /// <summary>
        /// Converts value expressed in its internal unit to the specified unit for display (or external) purposes
        /// </summary>
        /// <param name="internalValue"></param>
        /// <param name="externalMeasurementUnit"></param>
        /// <returns></returns>
        TMeasurementVariableType ConvertToExternal(TMeasurementVariableType internalValue, Enum externalMeasurementUnit);
        #endregion

        #region String Methods
        /// <summary>
        /// Parses a string of format [value] or [value][Symbol for assumed unit]
        /// Assumes measurement unit is unchanged in parsing process.
        /// </summary>
        /// <param name="stringValue">The string to parse of format [value] or [value][Symbol for assumed unit]</param>
        /// <param name="value">the double value in the current unit</param>
        /// <param name="measurementUnit">the current measurement unit</param>
        /// <returns>True if the conversion succeeded.</returns>
        bool TryParse(string stringValue, out TMeasurementVariableType value, ref Enum measurementUnit);
        bool ConvertToInternal(string stringValue, Enum measurementUnitHint, out TMeasurementVariableType value);
        bool ConvertToInternal(string stringValue, IExternalUnit externalUnit, out TMeasurementVariableType value);
        bool ConvertToInternal(string stringValue, Enum measurementUnitHint, IEnumerable<UnitFormat> unitFormats, out TMeasurementVariableType value);

        string ConvertToExternal(TMeasurementVariableType internalValue, IExternalUnit externalUnit, IUnitFormatHint hint = null);
        #endregion

    }
}
