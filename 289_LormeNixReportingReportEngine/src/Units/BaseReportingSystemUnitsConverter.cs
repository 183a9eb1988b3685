using System;

using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Reporting System's base implementation of IUnitsConverter.
    /// Reporting System extends IUnitsConverter to specify a default <see cref="UnitFormat"/>
    /// and <see cref="IUnitsConverter"/>.
    /// </summary>
    abstract class BaseReportingSystemUnitsConverter : IUnitsConverter
    {
        /// <summary>
        /// Suite scheme used to look up default external units; derived converters pass the scheme
        /// of the suite converter they resemble.
        /// </summary>
        private UnitScheme _nearestSuiteUnitScheme;

        internal BaseReportingSystemUnitsConverter(UnitScheme nearestSuiteUnitScheme)
        {
            _nearestSuiteUnitScheme = nearestSuiteUnitScheme;
        }

        #region IUnitsConverter
        /// <summary>
        /// Gets a value identifying this UnitsConverter.
        /// </summary>
        public abstract Guid UnitsSetId { get; }

        /// <summary>
        /// Gets whether the converter's units are imperial.
        /// </summary>
        public abstract bool IsImperial { get; }

        /// <summary>
        /// Gets this converter's displayname resource key
        /// </summary>
        public abstract string UnitsSetDisplayNameKey { get; }

        /// <summary>
        /// Gets this converter's description resource key
        /// </summary>
        public abstract string UnitsSetDescriptionKey { get; }

        /// <summary>
        /// Gets the default unit format for length.
        /// </summary>
        public virtual UnitFormat DefaultLengthUnitFormat
        {
            // Base default is the "StandardValue" format; derived converters may override it.
            get { return UnitsAPI.Instance.GetUnitFormat("StandardValue"); }
        }

        /// <summary>
        /// Gets the default length MeasurementUnit for this converter.
        /// </summary>
        public abstract LengthMeasurementUnit DefaultLengthMeasurementUnit { get; }

        /// <summary>
        /// Determines whether the external unit should be used.
        /// </summary>
        /// <param name="externalUnit">external unit</param>
        /// <returns>true if the unit should be used. false if it should be replaced with freeform text.</returns>
        public bool AddUnitText(IExternalUnit externalUnit)
        {
            return SuiteUnitsConverterHelper.AreUnitsWanted(externalUnit);
        }

        /// <summary>
        /// Gets the unit text for an external unit.
        /// </summary>
        /// <param name="externalUnit">External unit</param>
        /// <param name="hintHelper">May be null.</param>
        /// <returns>unit text: unit symbol/abbreviation/empty string.</returns>
        public string GetUnitsText(IExternalUnit externalUnit, HintHelper hintHelper = null)
        {
            return SuiteUnitsConverterHelper.GetUnitsText(externalUnit, hintHelper);
        }

        /// <summary>
        /// Converts and formats the supplied  value using the output properties defined in the supplied <see cref="IExternalUnit"/>.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <param name="externalUnit">External Unit.</param>
        /// <returns>formatted value</returns>
        public string ConvertAndFormatValue(double value, IExternalUnit externalUnit)
        {
            return UnitsAPI.ConvertToExternal(value, externalUnit);
        }
        #endregion IUnitsConverter

        /// <summary>
        /// Gets the default external unit for the specified ValueUnitType.
        /// </summary>
        /// <param name="valueUnitType">The internal type identifier.</param>
        /// <returns><see cref="IExternalUnit"/></returns>
        public IExternalUnit GetExternalUnit(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            // The caller's helper is cloned so the defaults filled in below never leak back into
            // it; a null hintHelper throws here.
            var helper = hintHelper.Clone();
            // Defaults are applied only where the hint left a value unset, so explicit hints
            // always win over the converter's defaults.
            ConfigureHintHelper(valueUnitType, helper);

            // Hints are applied over the scheme's default external unit for this value type, taken
            // from the nearest suite scheme given at construction.
            return SuiteUnitsConverterHelper.ApplyHints(SuiteUnitsConverterHelper.GetExternalUnits(_nearestSuiteUnitScheme, valueUnitType), helper);
        }

        /// <summary>
        /// Named lookups skip ConfigureHintHelper, so no converter defaults are added; only the
        /// supplied hints are applied.
        /// </summary>
        IExternalUnit IUnitsConverter.GetExternalUnit(MeasurementType measurementType, string name, HintHelper hintHelper)
        {
            return SuiteUnitsConverterHelper.ApplyHints(_nearestSuiteUnitScheme.GetExternalUnit(measurementType, name), hintHelper);
        }

        /// <summary>
        /// Configures the hint helper for the default units.
        /// </summary>
        /// <param name="valueUnitType">The type of value that defines the unit being converted.</param>
        /// <param name="hintHelper">The unit conversion hint helper instance.</param>
        protected virtual void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
        }
    }
}
