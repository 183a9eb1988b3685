using LormeNix.Foundation.Units;
using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Internal interface for unit conversions
    /// </summary>
    internal interface IUnitsConverter
    {
        #region Properties
        /// <summary>
        /// Gets the unit set id.
        /// </summary>
        /// <value>
        /// The unit set id.
        /// </value>
        Guid UnitsSetId { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is imperial.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is imperial; otherwise, <c>false</c>.
        /// </value>
        bool IsImperial { get; }

        /// <summary>
        /// Name key used for identification that is UI cultures independant.
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        string UnitsSetDisplayNameKey { get; }

        /// <summary>
        /// Gets the key name of the resourced description of the unit.
        /// </summary>
        /// <value>
        /// The name of the resourced description.
        /// </value>
        string UnitsSetDescriptionKey { get; }

        /// <summary>
        /// Gets the default length unit format.
        /// </summary>
        /// <value>
        /// The length unit format.
        /// </value>
        UnitFormat DefaultLengthUnitFormat { get; }

        /// <summary>
        /// Gets the default length measurement unit.
        /// </summary>
        /// <value>
        /// The length measurement unit.
        /// </value>
        LengthMeasurementUnit DefaultLengthMeasurementUnit { get; }
        #endregion

        #region General Methods
        /// <summary>
        /// Adds the unit text.
        /// </summary>
        /// <param name="externalUnit">The external unit.</param>
        /// <returns>System.Boolean.</returns>
        bool AddUnitText(IExternalUnit externalUnit);

        /// <summary>
        /// Gets the units text.
        /// </summary>
        /// <param name="externalUnit">The external unit.</param>
        /// <param name="hintHelper">The hint helper.</param>
        /// <returns>System.String.</returns>
        string GetUnitsText(IExternalUnit externalUnit, HintHelper hintHelper);

        /// <summary>
        /// Converts the and format value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="externalUnit">The external unit.</param>
        /// <returns>System.String.</returns>
        string ConvertAndFormatValue(double value, IExternalUnit externalUnit);

        /// <summary>
        /// Gets the external unit.
        /// </summary>
        /// <param name="valueUnitType">Type of the value unit.</param>
        /// <param name="hintHelper">The hint helper.</param>
        /// <returns>IExternalUnit.</returns>
        IExternalUnit GetExternalUnit(ValueUnitType valueUnitType, HintHelper hintHelper);

        /// <summary>
        /// Gets the external unit.
        /// </summary>
        /// <param name="measurementType">Type of the measurement.</param>
        /// <param name="name">The name.</param>
        /// <param name="hintHelper">The hint helper.</param>
        /// <returns>IExternalUnit.</returns>
        IExternalUnit GetExternalUnit(MeasurementType measurementType, string name, HintHelper hintHelper);
        #endregion
    }
}
