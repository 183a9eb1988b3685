using LormeNix.Foundation.Units;
using static LormeNix.Foundation.Units.Constants;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Implementation of <see cref="ICriUnitsService"/>. This class will have input and output units associated with it.
    /// </summary>
    public class CriUnitsService : ICriUnitsService
    {
        private UnitsSet _inputUnitsSet;
        private UnitsSet _outputUnitsSet;

        internal CriUnitsService(UnitsSet inputUnitsSet, UnitsSet outputUnitsSet)
        {
            // The input set is stored as given and may be null.
            _inputUnitsSet = inputUnitsSet;

            // A missing output set or one carrying the default id is replaced by the loaded
            // default output set, so OutputUnitsSet is never the default-id placeholder here.
            if (outputUnitsSet == null || outputUnitsSet.Id == UnitsConstants.DefaultId)
            {
                outputUnitsSet = UnitsManager.LoadDefaultOutputUnitsSet();
            }

            _outputUnitsSet = outputUnitsSet;

        }

        /// <summary>
        /// Gets the input units set associated with this service.
        /// </summary>
        public UnitsSet InputUnitsSet
        {
            get { return _inputUnitsSet; }
        }

        /// <summary>
        /// Gets the output units set associated with this service.
        /// </summary>
        public UnitsSet OutputUnitsSet
        {
            get { return _outputUnitsSet; }
        }

        /// <summary>
        /// Applies the given input and associated output units to the given value.
        /// </summary>
        /// <param name="value">The input value to apply the output units to.</param>
        /// <param name="inputValueUnitType">The input value unit type for looking up the unit type in the input units set.</param>
        /// <param name="addUnitText">True to append the output unit symbol/abbreviation/empty string, false to not.</param>
        /// <param name="suppressZero">Use <paramref name="suppressZero"/> for suppress the Zero in case of value is 0.0000 - and return as empty if addUnitText is false.</param>
        /// <param name="hint">May be null.  See hint rules in <see cref="IUnitsService.ApplyUnits">IUnitsService.ApplyUnits</see>.</param>
        /// <returns>The input system value formatted per the matching unit on the output units set.</returns>
        public string ApplyUnits(double value, string inputValueUnitType, bool addUnitText, bool suppressZero, string hint)
        {
           // All formatting is delegated to UnitsManager with this service's input and output
           // sets.
           return UnitsManager.ApplyUnits(value, inputValueUnitType, addUnitText, suppressZero, hint, this._inputUnitsSet, this._outputUnitsSet);
        }

        /// <summary>
        /// Formats a double value with the appropriate conversion per the OutputUnits item matching the internal system value type.
        /// </summary>
        /// <param name="value">The input system value that is to be converted and formatted.</param>
        /// <param name="inputValueUnitType">The input system value type used to lookup the correct output unit from the Output units table.</param>
        /// <param name="hint">May be null.  See hint rules in <see cref="IUnitsService.UnitsString">IUnitsService.UnitsString</see>.</param>
        /// <returns>The converted and formatted value.</returns>
        public string UnitsString(double value, string inputValueUnitType, string hint)
        {
            // Only the output set takes part; the input unit type is resolved against it.
            return UnitsManager.UnitsString(value, inputValueUnitType, hint, this._outputUnitsSet);
        }

        /// <summary>
        /// Converts the provided internal Suite value to its appropriate external value and returns it as a string with with formatting and unit symbol (or abbreviation) applied.
        /// </summary>
        /// <param name="value">Internal value to apply units to.</param>
        /// <param name="inputExternalType">Identifier for type of value. In the form "ExternalType+MeasurementUnit" like "Length+Inch". IExternalTypes and measurement units can be found in classes deriving from <see cref="UnitsConstantsBase{TMeasurementUnit}"/>.</param>
        /// <param name="displayMode">See the keys in the DisplayMode class. DisplayMode.Default to use the display mode predefined in the units sets.</param>
        /// <param name="suppressZero">Use <paramref name="suppressZero"/> for suppress the Zero in case of value is 0.0000 - and return as empty if addUnitText is false.</param>
        /// <param name="hint">May be null.  See hint rules in <see cref="IUnitsService.ApplySuiteUnits">IUnitsService.ApplySuiteUnits</see>.</param>
        /// <returns>External value formatted based on the units set's specifications and, if set, with the unit symbol or abbreviation.</returns>
        public string ApplySuiteUnits(double value, string inputExternalType, string displayMode, bool suppressZero, string hint)
        {
            // Both sets take part, since the input external type names its own measurement unit,
            // e.g. "Length+Inch".
            return UnitsManager.ApplySuiteUnits(value, inputExternalType, displayMode, suppressZero, hint, this._inputUnitsSet, this._outputUnitsSet);
        }

        /// <summary>
        /// Converts the provided internal Suite value to an external value and returns a string of the formatted value plus unit symbol/abbreviation as defined in output unit settings.
        /// </summary>
        /// <param name="value">Internal value to apply units to.</param>
        /// <param name="inputExternalType">Identifier for type of value. In the form "ExternalType+MeasurementUnit" like "Length+Inch". IExternalTypes and measurement units can be found in classes deriving from <see cref="UnitsConstantsBase{TMeasurementUnit}"/>.</param>
        /// <param name="hint">May be null.  See hint rules in <see cref="IUnitsService.UnitsString">IUnitsService.UnitsString</see>.</param>
        /// <returns>Value converted and formatted into external type.</returns>
        public string SuiteUnitsString(double value, string inputExternalType, string hint)
        {
            // Only the output set is passed; the measurement unit comes from the input external
            // type string.
            return UnitsManager.SuiteUnitsString(value, inputExternalType, hint, this._outputUnitsSet);
        }
    }
}
