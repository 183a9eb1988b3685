using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Resources;

using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Base class for suite unit schemes.
    /// These unit schemes use the suite's unit system to retrieve default settings, 
    /// set static values for measurement units, and supply hints for formatting — like "imperial".
    /// </summary>
    abstract class BaseSuiteSchemeUnitsConverter : IUnitsConverter
    {
        private Guid _converterId;
        private UnitScheme _suiteUnitScheme;
        private string _resourceKeyPart;
        private bool _isImperial;
        private LengthMeasurementUnit _defaultLengthMeasurementUnit;
        private UnitFormat _defaultUnitFormat;

        /// <summary>
        /// Gets the actual Suite <see cref="UnitScheme"/> behind this converter.
        /// </summary>
        internal UnitScheme SuiteUnitScheme
        {
            get { return _suiteUnitScheme; }
        }

        private static Dictionary<string, UnitScheme> _unitSchemeMap;

        static BaseSuiteSchemeUnitsConverter()
        {
            // Scheme names are keyed upper-invariant so lookups by name ignore case; two schemes
            // whose names differ only in case would make Add throw here.
            _unitSchemeMap = new Dictionary<string, UnitScheme>(UnitsAPI.Instance.UnitSchemes.Count());
            foreach (UnitScheme scheme in UnitsAPI.Instance.UnitSchemes)
            {
                _unitSchemeMap.Add(scheme.Name.ToUpperInvariant(), scheme);
            }
        }

        internal BaseSuiteSchemeUnitsConverter(Guid converterId, string schemeName, string resourceKeyPart)
        {
            UnitScheme unitScheme = null;

            // An unknown scheme name is not an error: the converter falls back to the suite's
            // current scheme below.
            _unitSchemeMap.TryGetValue(schemeName.ToUpperInvariant(), out unitScheme);

            if (unitScheme == null)
            {
                // The fallback is read once at construction, so later changes to the current
                // scheme do not affect this converter.
                unitScheme = UnitsAPI.Instance.CurrentUnitScheme;
            }

            _converterId = converterId;
            _suiteUnitScheme = unitScheme;
            _resourceKeyPart = resourceKeyPart;
            // Imperial status, default length unit and format are cached at construction and never
            // refreshed.
            _isImperial = SuiteUnitsConverterHelper.IsSchemeImperial(_suiteUnitScheme);

            // The length default is assumed to be an ExternalUnit of LengthMeasurementUnit; any
            // other type makes the cast null and the next line throw.
            ExternalUnit<LengthMeasurementUnit> extUnit = SuiteUnitsConverterHelper.GetExternalUnits(_suiteUnitScheme, ValueUnitType.Length) as ExternalUnit<LengthMeasurementUnit>;
            _defaultLengthMeasurementUnit = extUnit.MeasurementUnit;
            _defaultUnitFormat = extUnit.UnitFormat;
        }

        #region IUnitsConverter
        /// <summary>
        /// Gets a value identifying this UnitsConverter.
        /// </summary>
        public Guid UnitsSetId
        {
            get { return _converterId; }
        }

        /// <summary>
        /// Gets whether the converter's units are imperial.
        /// </summary>
        public bool IsImperial
        {
            get { return _isImperial; }
        }

        /// <summary>
        /// Gets this converter's displayname resource key
        /// </summary>
        public string UnitsSetDisplayNameKey
        {
            // Resource keys follow "SuiteUnits_" + part, with "_Description" for the description;
            // e.g. part "KNM" gives "SuiteUnits_KNM".
            get { return "SuiteUnits_" + _resourceKeyPart; }
        }

        /// <summary>
        /// Gets this converter's description resource key
        /// </summary>
        public string UnitsSetDescriptionKey
        {
            get { return "SuiteUnits_" + _resourceKeyPart + "_Description"; }
        }

        /// <summary>
        /// Gets the default unit format for length.
        /// </summary>
        public UnitFormat DefaultLengthUnitFormat
        {
            get { return _defaultUnitFormat; }
        }

        /// <summary>
        /// Gets the default length MeasurementUnit for this converter.
        /// </summary>
        public LengthMeasurementUnit DefaultLengthMeasurementUnit
        {
            get { return _defaultLengthMeasurementUnit; }
        }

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
            // Unlike the reporting-system converters, no defaults are filled in here; the hints
            // are applied directly to the scheme's default unit.
            IExternalUnit defaultUnit = SuiteUnitsConverterHelper.GetExternalUnits(_suiteUnitScheme, valueUnitType);

            return SuiteUnitsConverterHelper.ApplyHints(defaultUnit, hintHelper);
        }

        IExternalUnit IUnitsConverter.GetExternalUnit(MeasurementType measurementType, string name, HintHelper hintHelper)
        {
            return SuiteUnitsConverterHelper.ApplyHints(_suiteUnitScheme.GetExternalUnit(measurementType, name), hintHelper);
        }
    }
}
