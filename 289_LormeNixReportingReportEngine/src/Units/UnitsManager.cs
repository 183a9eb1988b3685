/*
 * Converts report values from an input units set into the units library's internal units, then
 * formats them as text for an output units set. Each public entry point first maps a value type (a
 * legacy type name, a ValueUnitType or a suite external-type name) to a library measurement type.
 * ConvertToInternalUnits then picks the input unit from the input set's id and any hint, and a
 * ConvertAndFormatValue overload does the output side: it finds a converter, applies zero
 * suppression, symbol and tick fixups, and trim hints. Converters are found once by a reflection
 * scan and kept in a static dictionary keyed by units set id. Units sets load through the current
 * data connector.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UnitFormatters;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Units;

/// <summary>
/// Handles unit formatting for use by the reporting suites and other integrations
/// </summary>
public static class UnitsManager
{

    #region IDU Metric Support

    /// <summary>
    /// Legacy output codes. LoadDefaultOutputUnitsSet compares them with
    /// UnitScheme.OldExternalUnits to choose a default output units set.
    /// </summary>
    internal const int IDU_IMPERIAL_OUTPUT = 1;
    private const int IDU_METRIC1_OUTPUT = 3;
    private const int IDU_METRIC2_OUTPUT = 5;
    private const int IDU_METRIC3_OUTPUT = 7;
    private const int IDU_METRIC4_OUTPUT = 9;
    private const int IDU_IMPERIAL2_OUTPUT = 11;
    private const int IDU_METRIC5_OUTPUT = 13;
    /// <summary>
    /// Stays null until PopulateConverters first runs, then maps each converter's UnitsSetId to its
    /// singleton. Read it through Converters or GetImplementedUnitsConverters so the scan has
    /// happened first.
    /// </summary>
    private static Dictionary<Guid, IUnitsConverter> _converters;

    private static Dictionary<Guid, IUnitsConverter> Converters
    {
        get
        {
            // Populating is a no-op once the dictionary exists, so only the first access pays for
            // the reflection scan.
            PopulateConverters();
            return _converters;
        }
    }

    /// <summary>
    /// Call this early in application initialization to synchronize units subsystem with current output settings.
    /// </summary>
    public static void InitializeUnitsApi()
    {
        // Reads the internal units choice from the current data connector and passes it to the
        // overload below.
        InitializeUnitsApi(Connector.Current.AreSystemInternalUnitsImperial());
    }

    /// <summary>
    /// Call this early in application initialization to synchronize units subsystem with current output settings.
    /// </summary>
    /// <param name="useImperialInternalUnits"></param>
    public static void InitializeUnitsApi(bool useImperialInternalUnits)
    {
        // Sets the units library's process-wide internal units. AreCurrentInternalUnitsImperial
        // and the Length default tolerances read that setting later.
        if (useImperialInternalUnits)
        {
            UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Imperial);
        }
        else
        {
            UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Metric);
        }
    }
    /// <summary>
    /// Returns true when current internal units are Imperial.
    /// </summary>
    public static bool AreCurrentInternalUnitsImperial
    {
        // InternalUnits is nullable. If it was never set, this comparison yields false, so an
        // unset state reports as not imperial.
        get { return UnitsAPI.Instance.InternalUnits == LormeNix.Foundation.Units.InternalUnits.Imperial; }
    }

    /// <summary>
    /// Returns units instance associated with the given id. Returns the default native set when id is empty.
    /// </summary>
    /// <param name="unitsSetId"></param>
    /// <returns></returns>
    public static UnitsSet LoadNativeUnitsSet(Guid unitsSetId)
    {
        // An empty id means "use the system default". It resolves to the imperial or metric-mm
        // default, following the connector's internal units setting.
        if (unitsSetId == Guid.Empty)
        {
            unitsSetId = LoadDefaultNativeUnitsSetId();
        }
        return LoadUnitsSet(unitsSetId);
    }

    /// <summary>
    /// An empty id is resolved through LoadNativeUnitsSet. On a system whose internal units are
    /// imperial, Guid.Empty therefore reports true here.
    /// </summary>
    public static bool IsUnitsSetImperial(Guid unitsSetId)
    {
        // default to metric
        var unitsSet = LoadNativeUnitsSet(unitsSetId);
        if (unitsSet == null)
            return false;

        return IsUnitsSetImperial(unitsSet);
    }

    /// <summary>
    /// A null set returns false without looking up a converter. Any other set is answered by its
    /// converter's IsImperial flag.
    /// </summary>
    public static bool IsUnitsSetImperial(UnitsSet unitsSet)
    {
        if (unitsSet == null)
            return false;

        // useSuiteDefault is false, so a set whose id is DefaultId is replaced by
        // LoadDefaultOutputUnitsSet before lookup. An id with no registered converter makes
        // GetUnitsConverter throw NotImplementedException.
        var converter = GetUnitsConverter(unitsSet, false);
        if (converter == null)
            return false;

        return converter.IsImperial;

    }

    /// <summary>
    /// Returns units set based on current system default (current units setting).
    /// </summary>
    /// <returns></returns>
    public static UnitsSet LoadDefaultNativeUnitsSet()
    {
        return LoadUnitsSet(LoadDefaultNativeUnitsSetId());
    }

    public static Guid LoadDefaultNativeUnitsSetId()
    {
        // Syncs the library's internal units with the connector before choosing, so later
        // tolerance and imperial checks agree with the id returned here.
        InitializeUnitsApi();
        Guid id;
        if (Connector.Current.AreSystemInternalUnitsImperial())
        {
            id = UnitsConstants.DefaultImperialId;
        }
        else
        {
            // The metric native default is the millimetre set, not DefaultMetricId.
            // IsMetricUnitsSet therefore reads native metric values as millimetres.
            id = UnitsConstants.DefaultMetricMmId;
        }
        return id;
    }

    public static UnitsSet LoadDefaultOutputUnitsSet()
    {
        {
            // The current scheme comes from the units library, not the connector. A null scheme
            // falls through to the plain metric default.
            LormeNix.Foundation.Units.UnitScheme scheme = UnitsAPI.Instance.CurrentUnitScheme;

            if (scheme != null)
            {
                // Match formats based on legacy IDU output IDs
                if (scheme.OldExternalUnits == IDU_IMPERIAL_OUTPUT || scheme.OldExternalUnits == IDU_IMPERIAL2_OUTPUT)
                {
                    // Codes 1 and 11 both select the imperial default set.
                    return LoadUnitsSet(UnitsConstants.DefaultImperialId);
                }
                else if (
                        (scheme.OldExternalUnits == IDU_METRIC1_OUTPUT && scheme.Name.ToLowerInvariant().Contains("mm"))
                        || scheme.OldExternalUnits == IDU_METRIC5_OUTPUT
                    )
                {
                    // Code 13 always selects the millimetre set. Code 3 selects it only when the
                    // scheme name contains "mm" in any case, so code 3 with the name "Metric mm"
                    // picks DefaultMetricMmId. Code 3 with a name lacking "mm" falls through to
                    // DefaultMetricId.
                    return LoadUnitsSet(UnitsConstants.DefaultMetricMmId);
                }
            }
        }
        // default to metric.
        return LoadUnitsSet(UnitsConstants.DefaultMetricId);
    }

    public static UnitsSet LoadUnitsSet(Guid unitsSetId)
    {
        // Every units set lookup in this class goes through here, so the result for an id comes
        // from the current data connector.
        return Connector.Current.LoadUnitsSet(unitsSetId);
    }

    /// <summary>
    /// Convert based on ValueUnitType.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="inputValueUnitType"></param>
    /// <param name="addUnitText"></param>
    /// <param name="suppressZero"></param>
    /// <param name="hint"></param>
    /// <param name="inputUnitsSet"></param>
    /// <param name="outputUnitsSet"></param>
    /// <returns></returns>
    public static string ApplyUnits(double value, string inputValueUnitType, bool addUnitText, bool suppressZero, string hint, UnitsSet inputUnitsSet, UnitsSet outputUnitsSet)
    {
        // Parses the type name without regard to case. The value is passed along because
        // VARIABLELENGTH picks Length or SmallLength from its size. An unknown name throws
        // ArgumentException.
        var valueType = ConvertInputValueUnitType(inputValueUnitType, value);
        return ApplyUnits(value, valueType, addUnitText, suppressZero, hint, inputUnitsSet, outputUnitsSet);
    }

    public static string ApplyUnits(double value, ValueUnitType valueUnitType, bool addUnitText, bool suppressZero, string hint, UnitsSet inputUnitsSet, UnitsSet outputUnitsSet)
    {
        bool isSlope;
        // isSlope is set only for Pitch and Slope. It only changes the result when the measurement
        // type is Angle and the input set is not metric.
        LormeNix.Foundation.Units.MeasurementType measurementType = GetMeasurementType(valueUnitType, out isSlope);
        // The hint helper is shared by both halves of the conversion. The output set's imperial
        // flag is computed here, which also resolves a null or DefaultId output set.
        var hintHelper = new HintHelper(hint, IsUnitsSetImperial(outputUnitsSet));
        var convertedValue = ConvertToInternalUnits(value, measurementType, isSlope, hintHelper, inputUnitsSet);
        // convertedValue is in internal units. The output converter turns it into the output set's
        // external unit and formats it.
        return ConvertAndFormatValue(convertedValue, valueUnitType, addUnitText, suppressZero, hintHelper, outputUnitsSet);
    }


    /// <summary>
    /// Converts value per named input units to internal format.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="inputValueUnitType"></param>
    /// <param name="hint"></param>
    /// <param name="inputUnitsSet"></param>
    /// <param name="outputUnitsSet"></param>
    /// <returns></returns>
    public static double ApplyUnits(double value, string inputValueUnitType, string hint, UnitsSet inputUnitsSet, UnitsSet outputUnitsSet)
    {
        // Same type-name parsing as the string-returning overload, so unknown names throw
        // ArgumentException here too.
        var valueType = ConvertInputValueUnitType(inputValueUnitType, value);
        return ApplyUnits(value, valueType, hint, inputUnitsSet, outputUnitsSet);
    }

    public static double ApplyUnits(double value, ValueUnitType valueUnitType, string hint, UnitsSet inputUnitsSet, UnitsSet outputUnitsSet)
    {
        bool isSlope;
        var measurementType = GetMeasurementType(valueUnitType, out isSlope);
        var hintHelper = new HintHelper(hint, IsUnitsSetImperial(outputUnitsSet));
        // Returns the value in internal units and stops there. The output set only feeds the
        // imperial flag given to the hint helper; no output conversion or formatting happens.
        return ConvertToInternalUnits(value, measurementType, isSlope, hintHelper, inputUnitsSet);
    }

    /// <summary>
    /// Return legacy style unit of measure text.
    /// </summary>
    /// <param name="inputValueUnitType"></param>
    /// <param name="outputUnitsSet"></param>
    /// <returns></returns>
    public static string UnitsString(double value, string inputValueUnitType, string hint, UnitsSet outputUnitsSet)
    {
        // Converts the type name first, so VARIABLELENGTH resolves from the value exactly as in
        // ApplyUnits.
        var valueType = ConvertInputValueUnitType(inputValueUnitType, value);
        return UnitsString(value, valueType, hint, outputUnitsSet);
    }

    /// <summary>
    /// Return legacy style unit of measure text.
    /// </summary>
    /// <param name="valueUnitType"></param>
    /// <param name="outputUnitsSet"></param>
    /// <returns></returns>
    public static string UnitsString(double value, ValueUnitType valueUnitType, string hint, UnitsSet outputUnitsSet)
    {
        var hintHelper = new HintHelper(hint, IsUnitsSetImperial(outputUnitsSet));
        // Uses the non-suite converter. A null or DefaultId output set therefore resolves to
        // LoadDefaultOutputUnitsSet, not the suite default.
        var converter = GetUnitsConverter(outputUnitsSet, false);
        var externalUnit = converter.GetExternalUnit(valueUnitType, hintHelper);

        // The raw units text passes through FixupUnitsString, so for example a converter text of
        // "degrees" comes back as "°".
        return FixupUnitsString(converter.GetUnitsText(externalUnit, hintHelper));
    }

    /// <summary>
    /// Parses a string in native units and returns a double.
    /// </summary>
    /// <param name="input"></param>
    /// <param name="nativeUnitsSet"></param>
    /// <returns></returns>
    public static double ConvertLengthString(string input, UnitsSet nativeUnitsSet)
    {
        if (nativeUnitsSet == null)
        {
            // for the data tables used by the legacy reporting suite that expect the old default_metric suite name.
            nativeUnitsSet = LoadNativeUnitsSet(Guid.Empty);
        }

        // The converter supplies the set's default length unit and format, and these decide how
        // the input string is first parsed.
        var converter = GetUnitsConverter(nativeUnitsSet, false);
        // need to try to correct inputs that look to be in metric format when input system id is imperial.
        var inputExternalUnit = new ExternalUnit<LengthMeasurementUnit>("native-length", converter.DefaultLengthMeasurementUnit, converter.DefaultLengthUnitFormat);
        double measuredValue;
        // First attempt: parse the string in the set's own length unit and format.
        if (!UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(input, inputExternalUnit, out measuredValue))
        {
            // Fallback: parse the same string as millimetres. Only when both attempts fail is an
            // ArgumentException thrown with the input quoted in the resource message.
            if (!UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(input, LengthMeasurementUnit.Millimeter, out measuredValue))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_InvalidLengthInput"), input));
            }
        }
        // When the set's default length format is backed by a FISUnitFormatter, the parsed value
        // is returned in inches. Otherwise it is returned in the set's default length unit. The
        // result is an external number, not an internal-unit value.
        var converterMeasurementUnit = (converter.DefaultLengthUnitFormat.FormatProvider as FISUnitFormatter != null) ? LengthMeasurementUnit.Inch : converter.DefaultLengthMeasurementUnit;
        measuredValue = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, double>(measuredValue, converterMeasurementUnit);

        return measuredValue;
    }

    /// <summary>
    /// Parses a string in native units and returns a double.
    /// </summary>
    /// <param name="input"></param>
    /// <param name="nativeUnitsSet"></param>
    /// <returns></returns>
    public static double ConvertMassString(string input, UnitsSet nativeUnitsSet)
    {
        if (nativeUnitsSet == null)
        {
            // for the data tables used by the legacy reporting suite that expect the old default_metric suite name.
            nativeUnitsSet = LoadNativeUnitsSet(Guid.Empty);
        }

        var converter = GetUnitsConverter(nativeUnitsSet, false);

        // Mass strings are always read as pounds for an imperial converter and as kilograms
        // otherwise, whatever the set's other defaults.
        MassMeasurementUnit nativeMassUnit = converter.IsImperial ? MassMeasurementUnit.Pound : MassMeasurementUnit.Kilogram;

        double measuredValue;
        // Ignoring result. If false, measuredValue is 0.
        UnitsAPI.ConvertToInternal<MassMeasurementUnit, double>(input, nativeMassUnit, out measuredValue);

        // Converts back out to the same unit. The returned number is the parsed quantity in pounds
        // or kilograms; for example "10" on an imperial set returns 10.
        measuredValue = UnitsAPI.ConvertToExternal<MassMeasurementUnit, double>(measuredValue, nativeMassUnit);

        return measuredValue;
    }

    public static double ConvertLengthString(string input, Guid nativeUnitsSetId)
    {
        // An empty id falls back to the default native set, the same as passing a null set to the
        // other overload.
        return ConvertLengthString(input, LoadNativeUnitsSet(nativeUnitsSetId));
    }

    /// <summary>
    /// Create a units service object from the given input output unitsSet ids.
    /// </summary>
    /// <param name="inputUnitsSetId"></param>
    /// <param name="outputUnitsSetId"></param>
    /// <returns></returns>
    public static ICriUnitsService CreateUnitsService(Guid inputUnitsSetId, Guid outputUnitsSetId)
    {
        // An empty input id loads the default native set (imperial or metric-mm).
        var inputUnitsSet = LoadNativeUnitsSet(inputUnitsSetId);

        UnitsSet outputUnitsSet;
        // Equal ids reuse the loaded input set, and this is checked before the empty test. With
        // both ids empty, the output is therefore the default native set, not
        // LoadDefaultOutputUnitsSet.
        if (inputUnitsSetId == outputUnitsSetId)
        {
            outputUnitsSet = inputUnitsSet;
        }
        else if (outputUnitsSetId == Guid.Empty)
        {
            // Only an empty output id paired with a non-empty input id falls back to the default
            // output set chosen from the library's current unit scheme.
            outputUnitsSet = LoadDefaultOutputUnitsSet();
        }
        else
        {
            outputUnitsSet = LoadNativeUnitsSet(outputUnitsSetId);
        }

        return new CriUnitsService(inputUnitsSet, outputUnitsSet);
    }

    #endregion

    #region Extended externalType strings called "Suite Units"

    public static string ApplySuiteUnits(
            double value,
            string externalType,
            string inputDisplayMode,    // "valueonly", "valueandunits", empty defaults to "valueandunits"
            bool suppressZero,
            string hint,
            UnitsSet inputUnitsSet, UnitsSet outputUnitsSet
        )
    {
        // Built before the display mode is considered. A display format supplied through the hint
        // string takes precedence over inputDisplayMode.
        var hintHelper = new HintHelper(hint, IsUnitsSetImperial(outputUnitsSet));
        
        if (!hintHelper.SymbolDisplayFormat.HasValue)
        {
            // Empty or whitespace mode means value with unit symbol. An unrecognised mode name
            // throws ArgumentException.
            hintHelper.SymbolDisplayFormat = ConvertInputDisplayMode(inputDisplayMode);
        }

        // Resolves the suite external-type name to a measurement type and mapping name. An unknown
        // name throws ArgumentException.
        ExternalUnitKey externalUnitMapping = GetExternalUnitMapping(externalType);

        // Every mapping except "AngleRegular" is treated as slope-like. For an Angle mapping with
        // a non-metric input set and no input-unit hint, the value is then read as pitch rather
        // than degrees.
        bool isMeasurementTypeSlopeLike = externalUnitMapping.Name != "AngleRegular";
        var convertedValue = ConvertToInternalUnits(value, externalUnitMapping.MeasurementType, isMeasurementTypeSlopeLike, hintHelper, inputUnitsSet);

        // The suite overload resolves a null or DefaultId output set to the suite default
        // converter's set, not the default output set.
        return ConvertAndFormatValue(convertedValue, externalUnitMapping, suppressZero, hintHelper, outputUnitsSet);
    }

    /// <summary>
    /// Return Suite style unit of measure text.
    /// </summary>
    /// <param name="externalType"></param>
    /// <param name="outputUnitsSet"></param>
    /// <returns></returns>
    public static string SuiteUnitsString(double value, string externalType, string hint, UnitsSet outputUnitsSet)
    {
        var hintHelper = new HintHelper(hint, IsUnitsSetImperial(outputUnitsSet));
        var externalUnitMapping = GetExternalUnitMapping(externalType);
        // useSuiteDefault is true, unlike UnitsString, so a null or DefaultId set resolves through
        // the suite default converter's UnitsSetId.
        var converter = GetUnitsConverter(outputUnitsSet, true);
        // Suite units look up the external unit by measurement type plus mapping name, not by
        // ValueUnitType.
        var externalUnit = converter.GetExternalUnit(externalUnitMapping.MeasurementType, externalUnitMapping.Name, hintHelper);

        return FixupUnitsString(converter.GetUnitsText(externalUnit, hintHelper));
    }

    #endregion

    internal static ICollection<IUnitsConverter> GetImplementedUnitsConverters()
    {
        PopulateConverters();
        // Returns a new list of the registered converters, so callers cannot add to or remove from
        // the cached dictionary.
        return _converters.Values.ToList();
    }

    private static void PopulateConverters()
    {
        // The scan runs only while the dictionary is null and is built directly into the static
        // field.
        if (_converters == null)
        {
            _converters = new Dictionary<Guid, IUnitsConverter>();
            // Only types in this executing assembly are considered, so converters defined
            // elsewhere are never registered.
            foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                // The interface is matched by simple name. Types that implement it but have no
                // Instance property are skipped.
                if (type.GetInterface("IUnitsConverter") != null)
                {
                    // GetValue is called with a null target, so Instance must be a static property
                    // returning the converter singleton.
                    var instanceProperty = type.GetProperty("Instance");
                    if (instanceProperty != null)
                    {
                        var converter = instanceProperty.GetValue(null, null) as IUnitsConverter;
                        // Dictionary.Add throws ArgumentException if two converters report the
                        // same UnitsSetId.
                        _converters.Add(converter.UnitsSetId, converter);
                    }
                }
            }
        }
    }

    internal static void SyncWithSapphireSuiteUnitsScheme()
    {
        // Reaches the suite default converter through its singleton and casts it to the concrete
        // type, which exposes the sync method.
        var suiteUnitsConverter = SuiteDefaultUnitsConverter.Instance as SuiteDefaultUnitsConverter;
        suiteUnitsConverter.SyncWithSapphireSuiteUnitsScheme();
    }

    #region Private Support Methods

    private static ValueUnitType ConvertInputValueUnitType(string inputValueUnitType, double value)
    {
        // Case-insensitive comparison through the invariant upper-case form, so "length", "Length"
        // and "LENGTH" all match.
        switch (inputValueUnitType.ToUpperInvariant())
        {
            case "CURRENCY":
                return ValueUnitType.Currency;
            case "ANGLE":
                return ValueUnitType.Angle;
            case "PITCH":
                return ValueUnitType.Pitch;
            case "SLOPE":
                return ValueUnitType.Slope;
            case "LENGTH":
                return ValueUnitType.Length;
            case "DISTANCE":
                return ValueUnitType.Distance;
            case "SMALLLENGTH":
                return ValueUnitType.SmallLength;
            case "VARIABLELENGTH":
                // Compares the raw input value, before any unit conversion, with MaxSmallLength
                // (2.0). For example, 1.5 becomes SmallLength, while 2.0 or 10 becomes Length.
                return value >= MaxSmallLength ? ValueUnitType.Length : ValueUnitType.SmallLength;
            case "AREA":
                return ValueUnitType.Area;
            case "VOLUME":
                return ValueUnitType.Volume;
            case "DENSITY":
                return ValueUnitType.Density;
            case "FORCE":
                return ValueUnitType.Force;
            case "LINELOAD":
                return ValueUnitType.LineLoad;
            case "MASS":
                return ValueUnitType.Mass;
            case "WEIGHT":
                return ValueUnitType.Weight;
            case "MOMENT":
                return ValueUnitType.Moment;
            case "MOMENTOFINERTIA":
                return ValueUnitType.MomentOfInertia;
            case "PRESSURE":
                return ValueUnitType.Pressure;
            case "SPEED":
                return ValueUnitType.Speed;
            case "VELOCITY":
                return ValueUnitType.Velocity;
            case "PRICEPERLENGTH":
                return ValueUnitType.PricePerLength;
            case "PRICEPERAREA":
                return ValueUnitType.PricePerArea;
            case "PRICEPERVOLUME":
                return ValueUnitType.PricePerVolume;
            case "PRICEPERWEIGHT":
                return ValueUnitType.PricePerWeight;
            case "FLEXURALRIGIDITY":
                return ValueUnitType.FlexuralRigidity;
            case "STRESS":
                return ValueUnitType.Stress;
            case "LINESTRESS":
                return ValueUnitType.LineStress;
            default:
                // Any name not listed throws ArgumentException with the offending name in the
                // resource message.
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitValueUnitTypeInvalid"), inputValueUnitType));
        }
    }

    private static LormeNix.Foundation.Units.MeasurementType GetMeasurementType(ValueUnitType valueUnitType, out bool isSlope)
    {
        // Cleared first so every path returns a defined flag. Only the Pitch and Slope case sets
        // it to true.
        isSlope = false;
        switch (valueUnitType)
        {
            case ValueUnitType.Currency:
                return LormeNix.Foundation.Units.MeasurementType.Currency;
            case ValueUnitType.Length:
            case ValueUnitType.SmallLength:
            case ValueUnitType.Distance:
                // Length, SmallLength and Distance all convert as Length. They differ later only
                // in the output external unit and the default zero tolerance.
                return LormeNix.Foundation.Units.MeasurementType.Length;
            case ValueUnitType.Pitch:
            case ValueUnitType.Slope:
                isSlope = true;
                return LormeNix.Foundation.Units.MeasurementType.Angle;
            case ValueUnitType.Angle:
                return LormeNix.Foundation.Units.MeasurementType.Angle;
            case ValueUnitType.Area:
                return LormeNix.Foundation.Units.MeasurementType.Area;
            case ValueUnitType.Volume:
                return LormeNix.Foundation.Units.MeasurementType.Volume;
            case ValueUnitType.Density:
                return LormeNix.Foundation.Units.MeasurementType.Density;
            case ValueUnitType.Force:
                return LormeNix.Foundation.Units.MeasurementType.Force;
            case ValueUnitType.LineLoad:
            case ValueUnitType.LineStress:
                // Several value types share a measurement type: LineStress converts as LineLoad,
                // Stress as Pressure, Weight as Mass and Velocity as Speed.
                return LormeNix.Foundation.Units.MeasurementType.LineLoad;
            case ValueUnitType.Mass:
            case ValueUnitType.Weight:
                return LormeNix.Foundation.Units.MeasurementType.Mass;
            case ValueUnitType.Moment:
                return LormeNix.Foundation.Units.MeasurementType.Moment;
            case ValueUnitType.MomentOfInertia:
                return LormeNix.Foundation.Units.MeasurementType.MomentOfInertia;
            case ValueUnitType.Pressure:
            case ValueUnitType.Stress:
                return LormeNix.Foundation.Units.MeasurementType.Pressure;
            case ValueUnitType.Speed:
            case ValueUnitType.Velocity:
                return LormeNix.Foundation.Units.MeasurementType.Speed;
            case ValueUnitType.PricePerLength:
                return LormeNix.Foundation.Units.MeasurementType.PricePerLength;
            case ValueUnitType.PricePerArea:
                return LormeNix.Foundation.Units.MeasurementType.PricePerArea;
            case ValueUnitType.PricePerVolume:
                return LormeNix.Foundation.Units.MeasurementType.PricePerVolume;
            case ValueUnitType.PricePerWeight:
                return LormeNix.Foundation.Units.MeasurementType.PricePerWeight;
            case ValueUnitType.FlexuralRigidity:
                return LormeNix.Foundation.Units.MeasurementType.FlexuralRigidity;
        }
        String.Format(CultureInfo.InvariantCulture, "ValueUnitType '{0}' not implemented", valueUnitType.ToString());
        // Any value type not matched above converts as Length.
        return LormeNix.Foundation.Units.MeasurementType.Length;
    }

    private static double ConvertToInternalUnits(double value, LormeNix.Foundation.Units.MeasurementType measurementType, bool isSlope, HintHelper hintHelper, UnitsSet inputUnitsSet)
    {
        bool isMillimetres;
        // Input units are chosen only from the set's id (metric, metric-mm or other) and not from
        // the set's contents. A null set counts as metric in metres.
        bool isMetric = IsMetricUnitsSet(inputUnitsSet, out isMillimetres);
        double convertedValue;
        switch (measurementType)
        {
            case LormeNix.Foundation.Units.MeasurementType.Currency:
                // Currency values pass through unchanged, whatever the units set.
                convertedValue = value;
                break;
            case LormeNix.Foundation.Units.MeasurementType.Length:
                if (isMetric)
                {
                    // Example: 1500 with the metric-mm set is read as 1500 millimetres, 1.5 with
                    // the metric set as 1.5 metres, and 1.5 with any other set as 1.5 inches.
                    convertedValue = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(value, isMillimetres ? LengthMeasurementUnit.Millimeter : LengthMeasurementUnit.Meter);
                }
                else
                {
                    convertedValue = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(value, LengthMeasurementUnit.Inch);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.Angle:
                LormeNix.Foundation.Units.AngleMeasurementUnit inputAngleUnit;
                // Order of precedence: an input unit from the hint, then degrees for metric sets,
                // then pitch for slope-like types, then degrees. For example, an imperial Slope
                // with no hint is read as pitch.
                if (hintHelper.HasInputMeasurementUnit)
                {
                    inputAngleUnit = hintHelper.GetInputMeasurementUnit<LormeNix.Foundation.Units.AngleMeasurementUnit>();
                }
                else if (isMetric)
                {
                    inputAngleUnit = LormeNix.Foundation.Units.AngleMeasurementUnit.Degrees;
                }
                else if (isSlope)
                {
                    inputAngleUnit = LormeNix.Foundation.Units.AngleMeasurementUnit.Pitch;
                }
                else
                {
                    inputAngleUnit = LormeNix.Foundation.Units.AngleMeasurementUnit.Degrees;
                }

                convertedValue = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, double>(value, inputAngleUnit);
                break;
            case LormeNix.Foundation.Units.MeasurementType.Area:
                if (isMetric)
                {
                    if (isMillimetres)
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<AreaMeasurementUnit, double>(value, AreaMeasurementUnit.MillimeterSquare);
                    }
                    else
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<AreaMeasurementUnit, double>(value, AreaMeasurementUnit.MeterSquare);
                    }
                }
                else
                {
                    // Non-metric area and volume are read in square and cubic feet, while
                    // non-metric length is read in inches.
                    convertedValue = UnitsAPI.ConvertToInternal<AreaMeasurementUnit, double>(value, AreaMeasurementUnit.SquareFoot);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.Volume:
                if (isMetric)
                {
                    if (isMillimetres)
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<VolumeMeasurementUnit, double>(value, VolumeMeasurementUnit.MillimeterCube);
                    }
                    else
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<VolumeMeasurementUnit, double>(value, VolumeMeasurementUnit.MeterCube);
                    }
                }
                else
                {
                    convertedValue = UnitsAPI.ConvertToInternal<VolumeMeasurementUnit, double>(value, VolumeMeasurementUnit.CubicFeet);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.Density:
                if (isMetric)
                {
                    if (isMillimetres)
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<DensityMeasurementUnit, double>(value, DensityMeasurementUnit.KilogramPerMeterCube);
                    }
                    else
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<DensityMeasurementUnit, double>(value, DensityMeasurementUnit.PoundsPerFeetCube);
                    }
                }
                else
                {
                    convertedValue = UnitsAPI.ConvertToInternal<DensityMeasurementUnit, double>(value, DensityMeasurementUnit.PoundsPerFeetCube);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.FlexuralRigidity:
                if (isMetric)
                {
                    convertedValue = UnitsAPI.ConvertToInternal<FlexuralRigidityMeasurementUnit, double>(value, FlexuralRigidityMeasurementUnit.NewtonMillimeterSquare);
                }
                else
                {
                    convertedValue = UnitsAPI.ConvertToInternal<FlexuralRigidityMeasurementUnit, double>(value, FlexuralRigidityMeasurementUnit.PoundInchSquare);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.Force:
                if (isMetric)
                {
                    if (isMillimetres)
                    {
                        // For force the millimetre set reads newtons, the metric set kilonewtons
                        // and other sets pounds.
                        convertedValue = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, double>(value, ForceMeasurementUnit.Newton);
                    }
                    else
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, double>(value, ForceMeasurementUnit.KiloNewton);
                    }
                }
                else
                {
                    convertedValue = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, double>(value, ForceMeasurementUnit.Pound);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.LineLoad:
                if (isMetric)
                {
                    if (isMillimetres)
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<LineLoadMeasurementUnit, double>(value, LineLoadMeasurementUnit.NewtonsPerMillimeter);
                    }
                    else
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<LineLoadMeasurementUnit, double>(value, LineLoadMeasurementUnit.NewtonsPerMeter);
                    }
                }
                else
                {
                    convertedValue = UnitsAPI.ConvertToInternal<LineLoadMeasurementUnit, double>(value, LineLoadMeasurementUnit.PoundsPerInch);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.Mass:
                MassMeasurementUnit inputMassUnit;
                // Mass honours an input-unit hint. Without one, the millimetre set reads grams,
                // the metric set kilograms and other sets pounds.
                if (hintHelper.HasInputMeasurementUnit)
                {
                    inputMassUnit = hintHelper.GetInputMeasurementUnit<MassMeasurementUnit>();
                }
                else
                {
                    if (isMetric)
                    {
                        inputMassUnit = isMillimetres ? MassMeasurementUnit.Gram : MassMeasurementUnit.Kilogram;
                    }
                    else
                    {
                        inputMassUnit = MassMeasurementUnit.Pound;
                    }
                }

                convertedValue = UnitsAPI.ConvertToInternal<MassMeasurementUnit, double>(value, inputMassUnit);
                break;
            case LormeNix.Foundation.Units.MeasurementType.Moment:
                if (isMetric)
                {
                    if (isMillimetres)
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<MomentMeasurementUnit, double>(value, MomentMeasurementUnit.KilogramMeter);
                    }
                    else
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<MomentMeasurementUnit, double>(value, MomentMeasurementUnit.NewtonMillimeter);
                    }
                }
                else
                {
                    convertedValue = UnitsAPI.ConvertToInternal<MomentMeasurementUnit, double>(value, MomentMeasurementUnit.PoundsInch);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.MomentOfInertia:
                if (isMetric)
                {
                    if (isMillimetres)
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<MomentOfInertiaMeasurementUnit, double>(value, MomentOfInertiaMeasurementUnit.MillimeterPowerFour);
                    }
                    else
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<MomentOfInertiaMeasurementUnit, double>(value, MomentOfInertiaMeasurementUnit.MeterPowerFour);
                    }
                }
                else
                {
                    convertedValue = UnitsAPI.ConvertToInternal<MomentOfInertiaMeasurementUnit, double>(value, MomentOfInertiaMeasurementUnit.InchPowerFour);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.Pressure:
                if (isMetric)
                {
                    if (isMillimetres)
                    {
                        // For pressure the millimetre set reads megapascals and the metric set
                        // pascals.
                        convertedValue = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(value, PressureMeasurementUnit.MegaPascal);
                    }
                    else
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(value, PressureMeasurementUnit.Pascal);
                    }
                }
                else
                {
                    convertedValue = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(value, PressureMeasurementUnit.PoundsPerSquareInch);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.Speed:
                if (isMetric)
                {
                    if (isMillimetres)
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(value, SpeedMeasurementUnit.MillimeterPerSecond);
                    }
                    else
                    {
                        convertedValue = UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(value, SpeedMeasurementUnit.MeterPerSecond);
                    }
                }
                else
                {
                    convertedValue = UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, double>(value, SpeedMeasurementUnit.InchesPerSecond);
                }
                break;
            case LormeNix.Foundation.Units.MeasurementType.PricePerLength:
                LormeNix.Foundation.Units.PricePerLengthMeasurementUnit pricePerLengthMeasurementUnit;
                // Each price type honours an input-unit hint before falling back to the set-based
                // unit.
                if (hintHelper.HasInputMeasurementUnit)
                {
                    pricePerLengthMeasurementUnit = hintHelper.GetInputMeasurementUnit<LormeNix.Foundation.Units.PricePerLengthMeasurementUnit>();
                }
                else if (isMetric)
                {
                    pricePerLengthMeasurementUnit = isMillimetres ? LormeNix.Foundation.Units.PricePerLengthMeasurementUnit.CurrencyPerMillimeter : LormeNix.Foundation.Units.PricePerLengthMeasurementUnit.CurrencyPerMeter;
                }
                else
                {
                    pricePerLengthMeasurementUnit = LormeNix.Foundation.Units.PricePerLengthMeasurementUnit.CurrencyPerFoot;
                }

                convertedValue = UnitsAPI.ConvertToInternal<LormeNix.Foundation.Units.PricePerLengthMeasurementUnit, double>(value, pricePerLengthMeasurementUnit);
                break;
            case LormeNix.Foundation.Units.MeasurementType.PricePerArea:
                LormeNix.Foundation.Units.PricePerAreaMeasurementUnit pricePerAreaMeasurementUnit;
                if (hintHelper.HasInputMeasurementUnit)
                {
                    pricePerAreaMeasurementUnit = hintHelper.GetInputMeasurementUnit<LormeNix.Foundation.Units.PricePerAreaMeasurementUnit>();
                }
                else if (isMetric)
                {
                    pricePerAreaMeasurementUnit = isMillimetres ? LormeNix.Foundation.Units.PricePerAreaMeasurementUnit.CurrencyPerSquareMillimeter : LormeNix.Foundation.Units.PricePerAreaMeasurementUnit.CurrencyPerSquareMeter;
                }
                else
                {
                    pricePerAreaMeasurementUnit = LormeNix.Foundation.Units.PricePerAreaMeasurementUnit.CurrencyPerSquareFeet;
                }

                convertedValue = UnitsAPI.ConvertToInternal<LormeNix.Foundation.Units.PricePerAreaMeasurementUnit, double>(value, pricePerAreaMeasurementUnit);
                break;
            case LormeNix.Foundation.Units.MeasurementType.PricePerVolume:
                LormeNix.Foundation.Units.PricePerVolumeMeasurementUnit pricePerVolumeMeasurementUnit;
                if (hintHelper.HasInputMeasurementUnit)
                {
                    pricePerVolumeMeasurementUnit = hintHelper.GetInputMeasurementUnit<LormeNix.Foundation.Units.PricePerVolumeMeasurementUnit>();
                }
                else if (isMetric)
                {
                    pricePerVolumeMeasurementUnit = isMillimetres ? LormeNix.Foundation.Units.PricePerVolumeMeasurementUnit.CurrencyPerCubicMillimeter : LormeNix.Foundation.Units.PricePerVolumeMeasurementUnit.CurrencyPerCubicMeter;
                }
                else
                {
                    pricePerVolumeMeasurementUnit = LormeNix.Foundation.Units.PricePerVolumeMeasurementUnit.CurrencyPerCubicFeet;
                }

                convertedValue = UnitsAPI.ConvertToInternal<LormeNix.Foundation.Units.PricePerVolumeMeasurementUnit, double>(value, pricePerVolumeMeasurementUnit);
                break;
            case LormeNix.Foundation.Units.MeasurementType.PricePerWeight:
                LormeNix.Foundation.Units.PricePerWeightMeasurementUnit pricePerWeightMeasurementUnit;
                if (hintHelper.HasInputMeasurementUnit)
                {
                    pricePerWeightMeasurementUnit = hintHelper.GetInputMeasurementUnit<LormeNix.Foundation.Units.PricePerWeightMeasurementUnit>();
                }
                else if (isMetric)
                {
                    pricePerWeightMeasurementUnit = isMillimetres ? LormeNix.Foundation.Units.PricePerWeightMeasurementUnit.CurrencyPerTonne : LormeNix.Foundation.Units.PricePerWeightMeasurementUnit.CurrencyPerKilogram;
                }
                else
                {
                    pricePerWeightMeasurementUnit = LormeNix.Foundation.Units.PricePerWeightMeasurementUnit.CurrencyPerPounds;
                }

                convertedValue = UnitsAPI.ConvertToInternal<LormeNix.Foundation.Units.PricePerWeightMeasurementUnit, double>(value, pricePerWeightMeasurementUnit);
                break;
            default:
                String.Format(CultureInfo.InvariantCulture, "MeasurementType '{0}' not implemented", measurementType.ToString());
                // Measurement types without a case return the value unchanged.
                convertedValue = value;
                break;
        }
        return convertedValue;
    }

    private static bool IsMetricUnitsSet(UnitsSet inputUnitsSet, out bool isMillimetres)
    {
        isMillimetres = false;
        // Only the exact DefaultMetricId and DefaultMetricMmId ids count as metric. Any other id,
        // including DefaultId, is read in the imperial units chosen above.
        if (inputUnitsSet == null || inputUnitsSet.Id == UnitsConstants.DefaultMetricId)
            return true;
        else if (inputUnitsSet.Id == UnitsConstants.DefaultMetricMmId)
        {
            isMillimetres = true;
            return true;
        }
        return false;
    }

    private static string ConvertAndFormatValue(double value, ValueUnitType valueUnitType, bool addUnitText, bool supressZero, HintHelper hintHelper, UnitsSet outputUnitsSet)
    {
        // The hint's zero tolerance overrides the per-type default. The comparison is made on the
        // internal-unit value, before output conversion.
        double suppressZeroDifference = hintHelper.ZeroTolerance.HasValue ? hintHelper.ZeroTolerance.Value : GetDefaultTolerance(valueUnitType);
        if (supressZero)
        {
            // The explicit == 0.0 test lets types whose default tolerance is 0.0 still suppress an
            // exact zero. For example, an imperial Length of 0.004 is below 0.01 and returns an
            // empty string.
            if (value == 0.0 || Math.Abs(value) < suppressZeroDifference)
            {
                return string.Empty;
            }
        }

        // addUnitText only sets the display format when the hint has none. A hint-supplied format
        // wins.
        if (!hintHelper.SymbolDisplayFormat.HasValue)
        {
            if (addUnitText)
            {
                hintHelper.SymbolDisplayFormat = LormeNix.Foundation.Units.DisplayFormat.ValueWithMeasurementUnitSymbol;
            }
            else
            {
                hintHelper.SymbolDisplayFormat = LormeNix.Foundation.Units.DisplayFormat.Value;
            }
        }

        var converter = GetUnitsConverter(outputUnitsSet, false);
        // The hint is passed to the converter, so hint settings such as the display format just
        // set shape the external unit chosen.
        var externalUnit = converter.GetExternalUnit(valueUnitType, hintHelper);
        var result = converter.ConvertAndFormatValue(value, externalUnit);
        var unitText = converter.GetUnitsText(externalUnit, hintHelper);
        string fixedUnitsString = string.Empty;
        if (!string.IsNullOrEmpty(unitText))
        {
            // If fixing the units text changes it, the raw text inside the formatted value is
            // replaced too. For example, "12.5 mm2" becomes "12.5 mm²".
            fixedUnitsString = FixupUnitsString(unitText);
            if (fixedUnitsString != unitText)
            {
                result = result.Replace(unitText, fixedUnitsString);
            }
        }

        // The tick fixup applies only to ValueUnitType.Length, not SmallLength or Distance, and
        // only for the tick-fraction formats.
        if (valueUnitType == ValueUnitType.Length && NeedsTickedFeetFractionsFixup(converter, hintHelper))
        {
            result = FixupTickedFeetUnitTicks(result);
        }

        // The caller's addUnitText is replaced by the converter's own decision for the trim step.
        // The caller's flag only influenced the display format above.
        addUnitText = converter.AddUnitText(externalUnit);
        result = ApplyTrimHints(addUnitText, hintHelper, result, fixedUnitsString);

        return result;
    }

    private static string ConvertAndFormatValue(double value, ExternalUnitKey externalUnitKey, bool supressZero, HintHelper hintHelper, UnitsSet outputUnitsSet)
    {
        // The converter and external unit are resolved before the zero check because the default
        // tolerance here depends on the external unit.
        var converter = GetUnitsConverter(outputUnitsSet, true);
        var externalUnit = converter.GetExternalUnit(externalUnitKey.MeasurementType, externalUnitKey.Name, hintHelper);
        var suppressZeroDifference = hintHelper.ZeroTolerance.HasValue ? hintHelper.ZeroTolerance.Value : GetDefaultTolerance(externalUnit);
        if (supressZero)
        {
            // don't try to use == compare floating point values, almost always a bad idea, use the difference comparison function for principled float comparison.
            if (Math.Abs(value) < suppressZeroDifference)
            {
                return string.Empty;
            }
        }
        var result = converter.ConvertAndFormatValue(value, externalUnit);
        var unitText = converter.GetUnitsText(externalUnit, hintHelper);
        string fixedUnitsString = string.Empty;
        if (!string.IsNullOrEmpty(unitText))
        {
            fixedUnitsString = FixupUnitsString(unitText);
            if (fixedUnitsString != unitText)
            {
                result = result.Replace(unitText, fixedUnitsString);
            }
        }

        // Here the tick fixup is keyed on the external unit's measurement type, so any suite
        // mapping that resolves to Length qualifies.
        if (externalUnit.MeasurementType == LormeNix.Foundation.Units.MeasurementType.Length && NeedsTickedFeetFractionsFixup(converter, hintHelper))
        {
            result = FixupTickedFeetUnitTicks(result);
        }

        result = ApplyTrimHints(converter.AddUnitText(externalUnit), hintHelper, result, fixedUnitsString);

        return result;
    }

    private static string ApplyTrimHints(bool addUnitText, HintHelper hintHelper, string result, string fixedUnitsString)
    {
        // Trimming defaults to None when the hint gives none.
        TrimHint trimming = hintHelper.Trimming.HasValue ? hintHelper.Trimming.Value : TrimHint.None;
        // Support zero trailing precision and embedded trim
        // Note some editing semantics may be odd due to handling of format strings and how the hint parameter works relative to unit system support
        if (
                (hintHelper.NoTrailingZeros.GetValueOrDefault() == true) ||
                ((trimming).HasFlag(TrimHint.Middle))
            )
        {
            string s;
            if (!string.IsNullOrEmpty(fixedUnitsString))
            {
                // The units text is removed before the numeric part is edited, and it is appended
                // again at the end only when addUnitText is true.
                s = result.Replace(fixedUnitsString, "");
            }
            else
            {
                s = result;
            }
            string accumalatedTrim = string.Empty;
            // Trailing whitespace is split off the number. It is kept for reassembly unless the
            // Middle flag is set, in which case it is dropped. For example, "12.5 m" becomes
            // "12.5m".
            string trimmedNumberString = s.TrimEnd();

            if (!trimming.HasFlag(TrimHint.Middle) && trimmedNumberString.Length != s.Length)
            {
                accumalatedTrim = s.Substring(trimmedNumberString.Length);
            }

            if (hintHelper.NoTrailingZeros.GetValueOrDefault() == true)
            {
                int zeroCount = 0;
                int end = trimmedNumberString.Length - 1;
                // Counts trailing '0' characters, stopping at the string's first character.
                while (trimmedNumberString[end] == '0' && end > 0)
                {
                    end--;
                    zeroCount++;
                }
                // take into account a Decimal Separator if present
                string decimalSeparator = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
                // If the zeros are directly preceded by the culture's decimal separator, the
                // separator is removed as well. For example, "12.000" counts 3 zeros, finds "."
                // and trims 4 characters to "12". "12.500" trims only 2, giving "12.5".
                if (end >= decimalSeparator.Length && String.CompareOrdinal(trimmedNumberString.Substring(trimmedNumberString.Length - (zeroCount + decimalSeparator.Length), decimalSeparator.Length), decimalSeparator) == 0)
                {
                    zeroCount += decimalSeparator.Length;
                }
                if (zeroCount != 0)
                {
                    trimmedNumberString = trimmedNumberString.Substring(0, trimmedNumberString.Length - zeroCount);
                }
            }

            if (addUnitText)
            {
                // Reassembly puts back any kept whitespace between the number and the fixed units
                // text. For example, "12.500 m" with NoTrailingZeros becomes "12.5 m".
                result = trimmedNumberString + accumalatedTrim + fixedUnitsString;
            }
            else
            {
                result = trimmedNumberString + accumalatedTrim;
            }
        }

        // HasFlag with the combined value is true only when both Start and End are set. A single
        // flag trims only its side.
        if (trimming.HasFlag(TrimHint.Start | TrimHint.End))
        {
            result = result.Trim();
        }
        else if (trimming.HasFlag(TrimHint.Start))
        {
            result = result.TrimStart();
        }
        else if (trimming.HasFlag(TrimHint.End))
        {
            result = result.TrimEnd();
        }

        return result;
    }

    private static IUnitsConverter GetUnitsConverter(UnitsSet outputUnitsSet, bool useSuiteDefault)
    {
        // Null and DefaultId sets are resolved before lookup. Suite callers get the suite default
        // converter's set, and others get the scheme-based default output set.
        if (outputUnitsSet == null || outputUnitsSet.Id == UnitsConstants.DefaultId)
        {
            if (useSuiteDefault)
            {
                outputUnitsSet = UnitsManager.LoadUnitsSet(SuiteDefaultUnitsConverter.Instance.UnitsSetId);
            }
            else
            {
                outputUnitsSet = UnitsManager.LoadDefaultOutputUnitsSet();
            }
        }

        IUnitsConverter converter;
        // Lookup is by units set id in the reflection-built registry. The Converters property
        // ensures it is populated first.
        if (Converters.TryGetValue(outputUnitsSet.Id, out converter))
        {
            return converter;
        }

        // A set with no registered converter throws NotImplementedException, with the set id in
        // the message.
        throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitNoConversionLib"), outputUnitsSet.Id.ToString()));
    }

    private static double GetDefaultTolerance(ValueUnitType valueUnitType)
    {
        // Length tolerance depends on the library's current internal units, so InitializeUnitsApi
        // affects which Length default applies.
        bool isImperial = LormeNix.Foundation.Units.UnitsAPI.Instance.InternalUnits.GetValueOrDefault() != LormeNix.Foundation.Units.InternalUnits.Metric;
        switch (valueUnitType)
        {
            case ValueUnitType.Angle: return DEFAULT_ANGULAR_TOLERANCE;
            case ValueUnitType.Pitch:
            case ValueUnitType.Slope: return DEFAULT_SLOPE_TOLERANCE;
            // Example: with imperial internal units a Length within 0.01 of zero counts as zero;
            // with metric internal units the band is 0.001.
            case ValueUnitType.Length: return isImperial ? DEFAULT_STANDARD_TOLERANCE_IMPERIAL : DEFAULT_STANDARD_TOLERANCE_METRIC;
            case ValueUnitType.SmallLength:
            case ValueUnitType.Distance: return DEFAULT_SMALL_LENGTH_TOLERANCE;
            case ValueUnitType.Currency: return DEFAULT_CURRENCY_TOLERANCE;
            case ValueUnitType.Weight: return DEFAULT_WEIGHT_TOLERANCE;
            default: return DEFAULT_STANDARD_TOLERANCE;
        }
    }

    private static double GetDefaultTolerance(LormeNix.Foundation.Units.IExternalUnit externalUnit)
    {
        switch (externalUnit.MeasurementType)
        {
            case LormeNix.Foundation.Units.MeasurementType.Angle:
                // Angles shown in degrees get 0.01. Any other angle unit, such as pitch, gets the
                // wider slope tolerance of 0.1.
                return (AngleMeasurementUnit)externalUnit.MeasurementUnit != AngleMeasurementUnit.Degrees ? DEFAULT_SLOPE_TOLERANCE : DEFAULT_ANGULAR_TOLERANCE;
            case LormeNix.Foundation.Units.MeasurementType.Currency:
                return DEFAULT_CURRENCY_TOLERANCE;
            case LormeNix.Foundation.Units.MeasurementType.Length:
                    var lengthUnit = ((LengthMeasurementUnit)externalUnit.MeasurementUnit);
                    if (lengthUnit == LengthMeasurementUnit.Inch ||
                        lengthUnit == LengthMeasurementUnit.Millimeter ||
                        lengthUnit == LengthMeasurementUnit.Centimeter)
                    {
                        // Inches, millimetres and centimetres get the small-length tolerance of
                        // 0.1. Other length units use the metric or imperial standard tolerance.
                        return DEFAULT_SMALL_LENGTH_TOLERANCE;
                    }
                    return UnitsAPI.Instance.InternalUnits.GetValueOrDefault() == LormeNix.Foundation.Units.InternalUnits.Metric ? DEFAULT_STANDARD_TOLERANCE_METRIC : DEFAULT_STANDARD_TOLERANCE_IMPERIAL;
            default:
                return DEFAULT_STANDARD_TOLERANCE;
        }
    }

    private static string FixupUnitsString(string inputUnitsString)
    {
        string result;
        // Whole-string matches are checked first. "/12" must be returned as is, because the
        // general path below would turn its "2" into "²".
        if (inputUnitsString == "degrees")
            result = "°";
        else if (inputUnitsString == "/12" || inputUnitsString == "pitch")
            result = "/12";
        else
        {
            // Removes the space after N (for example "N m" becomes "Nm"). Every 2, 3 and 4 becomes
            // a superscript, so "mm2" becomes "mm²". "$" becomes the current culture's currency
            // symbol.
            result = inputUnitsString.Replace("N ", "N");
            result = result.Replace("2", "²");
            result = result.Replace("3", "³");
            result = result.Replace("4", "⁴");
            result = result.Replace("$", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol);
        }
        return result;
    }

    private static bool NeedsTickedFeetFractionsFixup(IUnitsConverter converter, HintHelper hintHelper)
    {
        // Converters derived from BaseSuiteSchemeUnitsConverter never get the tick fixup.
        if (converter.GetType().IsSubclassOf(typeof(BaseSuiteSchemeUnitsConverter)))
            return false;

        // A unit format from the hint takes precedence over the converter's default length format.
        // Only the two tick-fraction format ids qualify.
        var unitFormat = hintHelper.UnitFormat ?? converter.DefaultLengthUnitFormat;
        return unitFormat != null && (unitFormat.Id == "TickFIFraction" || unitFormat.Id == "TickFIFractionalSixteenths");
    }
    /// <summary>
    /// Unit formats like TickFIFraction or TickFIFractionalSixteenths that do not have right single tick marks
    /// in their fix when the meausuremnt is in fractional format after feet.
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    private static string FixupTickedFeetUnitTicks(string result)
    {
        // Every apostrophe gains a trailing hyphen, but only when the first one is not the last
        // character. For example, "5'3\"" becomes "5'-3\"", while "5'" stays unchanged.
        int indexOfFeetSymbol = result.IndexOf('\'');
        // there is room after the feet symbol
        if (indexOfFeetSymbol != -1 && indexOfFeetSymbol < result.Length - 1)
        {
            result = result.Replace("'", "'-");
        }
        int indexOfInchesSymbol = result.IndexOf('\"');
        if (indexOfInchesSymbol != -1)
        {
            
            // An inch mark followed by at least two more characters is replaced by a space, so
            // "3\"1/2" becomes "3 1/2".
            if (indexOfInchesSymbol < result.Length - 2)    // there is space after the inches symbol
            {
                result = result.Substring(0, indexOfInchesSymbol) + " " + result.Substring(indexOfInchesSymbol + 1);
            }
            else if (indexOfInchesSymbol == result.Length - 2 && result[result.Length - 1] == '\"')
            {
                // there is a number.number without any added units. Just remove the trailing unit symbol.
                result = result.Substring(0, result.Length - 1);
            }
        }
        return result;
    }

    private static ExternalUnitKey GetExternalUnitMapping(string externalType)
    {
        ExternalUnitKey result;
        // The suite helper owns the mapping from external-type names to measurement type and name.
        // An unknown name throws ArgumentException.
        if (!SuiteUnitsConverterHelper.TryGetExternalUnitKey(externalType, out result))
        {
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitExternalTypeInvalid"), externalType));
        }
        return result;
    }

    private static LormeNix.Foundation.Units.DisplayFormat? ConvertInputDisplayMode(string inputDisplayMode)
    {
        DisplayMode displayMode;
        if (String.IsNullOrWhiteSpace(inputDisplayMode))
        {
            displayMode = DisplayMode.ValueAndUnits;
        }
        else if (!Enum.TryParse(inputDisplayMode, ignoreCase: true, result: out displayMode))
        {
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitDisplayModeInvalid"), inputDisplayMode));
        }

        switch (displayMode)
        {
            case DisplayMode.ValueOnly: return LormeNix.Foundation.Units.DisplayFormat.Value;
            case DisplayMode.ValueAndUnits: return LormeNix.Foundation.Units.DisplayFormat.ValueWithMeasurementUnitSymbol;
            // Any parsed DisplayMode other than ValueOnly or ValueAndUnits, including an undefined
            // numeric value, yields null and leaves the hint's display format unset.
            default: return null;
        }
    }

    #endregion

    /// <summary>
    /// Threshold for VARIABLELENGTH. It is compared with the caller's raw value before any
    /// conversion, and values equal to it count as Length.
    /// </summary>
    private static double MaxSmallLength = 2.0; // inches

    /// <summary>
    /// The tolerances below are absolute bands around zero on internal-unit values, used only for
    /// zero suppression when the hint gives no tolerance.
    /// </summary>
    private const double DEFAULT_ANGULAR_TOLERANCE = 0.01;
    private const double DEFAULT_SLOPE_TOLERANCE = 0.1;
    private const double DEFAULT_STANDARD_TOLERANCE_IMPERIAL = 0.01;
    private const double DEFAULT_STANDARD_TOLERANCE_METRIC = 0.001;
    private const double DEFAULT_SMALL_LENGTH_TOLERANCE = 0.1;
    private const double DEFAULT_CURRENCY_TOLERANCE = 0.001;
    private const double DEFAULT_WEIGHT_TOLERANCE = 0.1;
    /// <summary>
    /// With a tolerance of 0.0, the ValueUnitType path suppresses only an exact zero and the suite
    /// path suppresses nothing.
    /// </summary>
    private const double DEFAULT_STANDARD_TOLERANCE = 0.0;
}
