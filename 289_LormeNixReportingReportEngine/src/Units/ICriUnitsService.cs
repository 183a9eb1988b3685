using LormeNix.Foundation.Units;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Provides an interface to the units to use within the CRI
    /// </summary>
    public interface ICriUnitsService
    {
        #region Properties
        /// <summary>
        /// Gets the unit set for the the input.
        /// </summary>
        /// <value>
        /// The unit set for the the input.
        /// </value>
        UnitsSet InputUnitsSet { get; }

        /// <summary>
        /// Gets the selected unit set.
        /// </summary>
        /// <value>
        /// The selected unit set.
        /// </value>
        UnitsSet OutputUnitsSet { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Gets units string for the value based on the symbol type described by the hint.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="inputValueUnitType">Type of the input value.</param>
        /// <param name="addUnitText">If <c>true</c> adds the unit text to the string, if false just the converted value</param>
        /// <param name="suppressZero">If <c>true</c> will replace any zero value with an empty string</param>
        /// <param name="hint">The hint text</param>
        /// <returns>System.String.</returns>
        string ApplyUnits(double value, string inputValueUnitType, bool addUnitText, bool suppressZero, string hint);

        /// <summary>
        /// Gets units string for the value based on the external product type description by the hint.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="inputValueUnitType">Type of the input value.</param>
        /// <param name="hint">The hint text</param>
        /// <returns>System.String.</returns>
        string UnitsString(double value, string inputValueUnitType, string hint);

        /// <summary>
        /// Gets units string for the value based on an input external product units type
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="inputExternalType">Type of the input value.</param>
        /// <param name="displayMode">Specifies the units portion to display</param>
        /// <param name="suppressZero">If <c>true</c> will replace any zero value with an empty string</param>
        /// <param name="hint">The hint text</param>
        /// <returns>System.String.</returns>
        string ApplySuiteUnits(double value, string inputExternalType, string displayMode, bool suppressZero, string hint);

        /// <summary>
        /// Gets units string for the value based on an input external product units type
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="inputExternalType">Type of the input value.</param>
        /// <param name="hint">The hint text</param>
        /// <returns>System.String.</returns>
        string SuiteUnitsString(double value, string inputExternalType, string hint);

        #endregion
    }
}
