/*
 * Singleton converter that follows the unit scheme UnitsAPI reports as current. On construction it
 * takes a snapshot of that scheme, whether it is imperial, and its default length unit and format.
 * Unit text, value conversion and unit lookups are forwarded to SuiteUnitsConverterHelper and
 * UnitsAPI. The snapshot changes only when SyncWithSapphireSuiteUnitsScheme runs again, so after
 * the current scheme changes, that method must be called before reading IsImperial, the default
 * length unit or format, or GetExternalUnit.
 */
using System;
using LormeNix.Foundation.Units;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps a given unit scheme for easy access; e.g. values expressed in metres will be displayed as feet if the scheme uses Imperial measurements
    /// </summary>
    internal class SuiteDefaultUnitsConverter : IUnitsConverter
    {
        public static SuiteDefaultUnitsConverter Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Same id whichever scheme is current, because this converter stands for "the current
        /// suite scheme" and not for one fixed scheme.
        /// </summary>
        private static readonly Guid _DefaultSapphireUnitsId = new Guid("{0920403C-263B-43E3-BDD5-BDC9BBABAAE7}");
        /// <summary>
        /// Snapshot fields. SyncWithSapphireSuiteUnitsScheme sets all four together.
        /// </summary>
        private UnitScheme _suiteUnitScheme;
        private bool _isImperial;
        private LengthMeasurementUnit _defaultLengthMeasurementUnit;
        private UnitFormat _defaultUnitFormat;

        #region Constructor(s)

        private SuiteDefaultUnitsConverter()
        {
            SyncWithSapphireSuiteUnitsScheme();
        }

        #endregion Constructor(s)

        #region Public Properties

        public Guid UnitsSetId
        {
            get { return _DefaultSapphireUnitsId; }
        }

        public bool IsImperial
        {
            get { return _isImperial; }
        }

        public string UnitsSetDisplayNameKey
        {
            get { return "SelectionLists_Unit_Suite"; }
        }

        public string UnitsSetDescriptionKey
        {
            get { return "SelectionListsDescription_UnitsConverter_Suite"; }
        }

        public UnitFormat DefaultLengthUnitFormat
        {
            get { return _defaultUnitFormat; }
        }

        public LengthMeasurementUnit DefaultLengthMeasurementUnit
        {
            get { return _defaultLengthMeasurementUnit; }
        }

        #endregion Public Properties

        #region Public Methods

        public bool AddUnitText(IExternalUnit externalUnit)
        {
            return SuiteUnitsConverterHelper.AreUnitsWanted(externalUnit);
        }

        public string GetUnitsText(IExternalUnit externalUnit, HintHelper hintHelper = null)
        {
            return SuiteUnitsConverterHelper.GetUnitsText(externalUnit, hintHelper);
        }

        public string ConvertAndFormatValue(double value, IExternalUnit externalUnit)
        {
            // Reads none of the cached fields. The externalUnit passed in decides the conversion
            // and the formatting.
            return UnitsAPI.ConvertToExternal(value, externalUnit);
        }

        public IExternalUnit GetExternalUnit(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            // Finds the unit for valueUnitType in the cached scheme, then applies the caller's
            // hints on top of that unit.
            return SuiteUnitsConverterHelper.ApplyHints(SuiteUnitsConverterHelper.GetExternalUnits(_suiteUnitScheme, valueUnitType), hintHelper);
        }

        /// <summary>
        /// Explicit interface implementation, so it can be called only through an IUnitsConverter
        /// reference. It looks up the unit by measurement type and name instead of by value type.
        /// </summary>
        IExternalUnit IUnitsConverter.GetExternalUnit(MeasurementType measurementType, string name, HintHelper hintHelper)
        {
            return SuiteUnitsConverterHelper.ApplyHints(_suiteUnitScheme.GetExternalUnit(measurementType, name), hintHelper);
        }

        #endregion Public Methods

        #region Internal Methods
        internal void SyncWithSapphireSuiteUnitsScheme()
        {
            _suiteUnitScheme = UnitsAPI.Instance.CurrentUnitScheme;
            _isImperial = SuiteUnitsConverterHelper.IsSchemeImperial(_suiteUnitScheme);
            // The scheme's Length unit must be an ExternalUnit<LengthMeasurementUnit>. For any
            // other type, `as` gives null and the next line throws NullReferenceException.
            var externalUnit = SuiteUnitsConverterHelper.GetExternalUnits(_suiteUnitScheme, ValueUnitType.Length) as ExternalUnit<LengthMeasurementUnit>;
            _defaultLengthMeasurementUnit = externalUnit.MeasurementUnit;
            _defaultUnitFormat = externalUnit.UnitFormat;
        }
        #endregion Internal Methods

        #region Private Instance Data
        /// <summary>
        /// Created by the static field initializer, and its constructor takes the first snapshot.
        /// </summary>
        private static SuiteDefaultUnitsConverter _instance = new SuiteDefaultUnitsConverter();
        #endregion Private Instance Data
    }
}
