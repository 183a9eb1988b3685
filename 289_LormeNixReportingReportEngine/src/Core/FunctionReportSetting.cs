/*
 * Evaluates report settings inside report expressions. FunctionReportSetting wraps one
 * ReportSettingDefinition and a WhatToReturn mode. Evaluate picks the stored string (shared
 * setting, named report setting, non-empty default or type default), and EvaluateSetting converts
 * it to a typed value, collection-method result or data-provider answer. In DiaplayValue mode,
 * Evaluate then maps that result to user text through select-from, standard or embedded lists, or
 * through unit formatting. SetMultivalueMethod, if called, fixes the collection method and
 * argument that later evaluations use. FunctionReportSettingCollection resolves a setting from a
 * name expression, either once during constant optimization or on each Evaluate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Expression node bound to one setting definition. Its result is read from the report at
    /// evaluation time, so it never folds to a constant.
    /// </summary>
    [Serializable]
    internal class FunctionReportSetting : IExpr
    {
        /// <summary>
        /// [NonSerialized] keeps the definition out of the serialized form. The mode, key,
        /// collection method, argument and method name fields are serialized with the expression.
        /// </summary>
        [NonSerialized]
        private ReportSettingDefinition _reportSettingDefinition;
        /// <summary>
        /// Selects which kind of result Evaluate produces. It is set once, in the constructor.
        /// </summary>
        private WhatToReturn _whatToReturn;
        /// <summary>
        /// Its string result is passed to the data provider's LookUp as the second key. It is used
        /// only in Lookup mode and may be null, in which case an empty string is passed instead.
        /// </summary>
        private IExpr _evaluationKey;

        /// <summary>
        /// Collection method applied to multivalue settings in Value mode. It defaults to Value, so
        /// a multivalue setting without a SetMultivalueMethod call uses the Value method, which
        /// GetTypeCode reports as Object.
        /// </summary>
        private CollectionMethodType _collectionMethodType = CollectionMethodType.Value;
        /// <summary>
        /// Single argument of the collection method, evaluated against the current report and row
        /// on each call. It stays null for Count and for the default Value method.
        /// </summary>
        private IExpr _collectionMethodArg;
        /// <summary>
        /// Used only to name the method in the message handed to CollectionMethodHelper for an
        /// unrecognized method.
        /// </summary>
        private string _methodName;

        /// <summary>
        /// Value gives the typed setting, DiaplayValue gives text for the user, Prompt gives the
        /// setting's localized display name, and Lookup asks the setting's data provider to look up
        /// a value.
        /// </summary>
        internal enum WhatToReturn
        {
            Value,       // Evaluate
            DiaplayValue, //ReadableExpr
            Prompt,  // promptuser
            Lookup, // lookup
        }

        /// <summary>
        /// evaluationKey matters only in Lookup mode; FunctionReportSettingCollection passes null
        /// for it.
        /// </summary>
        public FunctionReportSetting(ReportSettingDefinition settingDefinition, WhatToReturn whatToReturn, IExpr evaluationKey)
        {
            _reportSettingDefinition = settingDefinition;
            _whatToReturn = whatToReturn;
            _evaluationKey = evaluationKey;
        }

        /// <summary>
        /// Legacy mode switches the parsers and type mappings in EvaluateSetting, GetTypeCode and
        /// the display branch of Evaluate. A null owner report makes the lifted comparison false,
        /// so the current mode applies.
        /// </summary>
        private bool LegacySettingMode => _reportSettingDefinition.OwnerReport?.SettingAndParameterMode == SettingAndParameterMode.Legacy;

        /// <summary>
        /// Configures a collection method for a multivalue setting and validates its arguments when
        /// the expression is built. Count accepts no argument list at all (args must be null, not
        /// merely empty), and every other method needs exactly one argument. For example, Count
        /// with null args passes, while any other method with two arguments throws. Each failure
        /// throws ArgumentException with a localized message that names the setting.
        /// </summary>
        internal void SetMultivalueMethod(string methodName, IExpr[] args)
        {
            _methodName = methodName;

            if (!_reportSettingDefinition.IsMultivalue)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_FunctionReportSetting_MultiValueException"), _reportSettingDefinition.Name));
            }

            // The out parameter stores the parsed method directly in the field that GetTypeCode
            // and EvaluateSetting read later.
            if (!CollectionMethodHelper.TryGetType(methodName, out _collectionMethodType))
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_FunctionReportSetting_ArrayMethodException"), methodName, _reportSettingDefinition.Name));
            }

            if (_collectionMethodType == CollectionMethodType.Count)
            {
                if (args != null)
                {
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_FunctionReportSetting_CountException"), _reportSettingDefinition.Name));
                }
            }
            else
            {
                // A null array and an array of any length other than one both fail here.
                if (args == null || args.Length != 1)
                {
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_FunctionReportSetting_OneArgumentException"), methodName, _reportSettingDefinition.Name));
                }

                // The Index argument is test-evaluated with no report or row, so only an argument
                // computable without context, such as a constant, passes. Any exception from that
                // trial is replaced by the IndexError message. The trial result is discarded, and
                // the argument is evaluated again on each call.
                if (_collectionMethodType == CollectionMethodType.Index)
                {
                    try
                    {
                        args[0].EvaluateInt32(null, null);
                    }
                    catch (Exception)
                    {
                        throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_FunctionReportSetting_IndexError"), _reportSettingDefinition.Name));
                    }
                }

                // Only the single validated argument is kept.
                _collectionMethodArg = args[0];
            }
        }

        /// <summary>
        /// Converts the stored setting string into the result for the current mode. A data-provider
        /// setting with an id goes to its provider in Lookup and DiaplayValue modes, and otherwise
        /// comes back as the raw string. A multivalue setting in Value mode is split, typed and
        /// passed to the collection method. Everything else, including a data-provider setting
        /// whose provider cannot be found, is parsed as one value of the definition's ValueType.
        /// </summary>
        private object EvaluateSetting(string value, Report report, Row row)
        {
            if (_reportSettingDefinition.ValueType == SettingValueType.DataProvider && 
                _reportSettingDefinition.DataProviderSettingId != Guid.Empty)
            {
                if (_whatToReturn == WhatToReturn.Lookup || _whatToReturn == WhatToReturn.DiaplayValue)
                {
                    // The definition's cached provider is used only when its Id matches the stored
                    // id. Otherwise the report's providers are searched by id, and a miss leaves
                    // null, so control falls through to the single-value parse at the end of the
                    // method.
                    IDataProviderReportSetting dataProviderSetting = _reportSettingDefinition.DataProviderSetting;
                    if (dataProviderSetting == null || _reportSettingDefinition.DataProviderSettingId != dataProviderSetting.Id)
                    {
                        dataProviderSetting = DataProviderHelper.GetDataProviderSettingById(DataProviderHelper.GetDataProvidersFromReport(_reportSettingDefinition.OwnerReport), 
                                                                                            _reportSettingDefinition.DataProviderSettingId ?? Guid.Empty);
                    }

                    if (dataProviderSetting != null)
                    {
                        // The provider call runs inside a monitored progress task titled with the
                        // provider's display name. The using block ends that task on return or
                        // exception.
                        using (ProgressHelper.BeginMonitoredTask(false, 
                                                                 EngineResourceHelper.GetResourceString("DataProviderSettings_GetValueFormat"),
                                                                 dataProviderSetting.DisplayName))
                        {
                            if (_whatToReturn == WhatToReturn.Lookup)
                            {
                                // Without a key expression, the lookup receives an empty string as
                                // its second key.
                                string revitElementIdString = String.Empty;
                                if (_evaluationKey != null)
                                {
                                    revitElementIdString = _evaluationKey.EvaluateString(report, row);
                                }

                                //Checking the DataProvider is a Configurable one (new mode) or old style
                                var configurableDataProvider = dataProviderSetting as IDataProviderReportSettingConfigurable;

                                // Configurable providers also receive the definition's provider
                                // configuration; other providers get only the value and the key.
                                return configurableDataProvider != null ?
                                                               configurableDataProvider.LookUp(_reportSettingDefinition.DataProviderSettingConfiguration, value, revitElementIdString) :
                                                               dataProviderSetting.LookUp(value, revitElementIdString);
                            }
                            else
                            {
                                // DiaplayValue mode asks the provider for its display text of the
                                // stored value.
                                return dataProviderSetting.GetDisplayRepresentation(value);
                            }
                        }
                    }
                }
                else
                {
                    // Value mode returns the stored string unchanged. Prompt never reaches this
                    // point, because Evaluate answers it before calling this method.
                    return value?.ToString();
                }
            }
            else if (_reportSettingDefinition.IsMultivalue && _whatToReturn == WhatToReturn.Value)
            {
                // Message built in advance and handed to CollectionMethodHelper. It names the
                // setting and the method name recorded by SetMultivalueMethod.
                string unknownValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_FunctionReportSetting_UnknownMethod"),
                                                    _reportSettingDefinition.Name, _methodName);

                if (LegacySettingMode)
                {
                    // Legacy values are split by StringMultivalueHelper and passed on as it
                    // returns them, with no conversion by ValueType.
                    var parms = StringMultivalueHelper.StringToMultivalue(value);
                    // Evaluated for this report and row; it is null for Count and for Value.
                    object arg = _collectionMethodArg?.Evaluate(report, row);
                    // A null split result is passed as a null list, not as an empty ArrayList.
                    return CollectionMethodHelper.EvaluateCollectionMethod(_collectionMethodType, arg,
                        parms != null ? new ArrayList(parms.ToArray()) : null, unknownValue);
                }

                // Current mode splits the persisted string and converts each part to the
                // definition's ValueType. A split that yields nothing gives a null list, so the
                // collection method receives null rather than an empty ArrayList.
                var multivalueStringParms = ValuePersistenceHelper.SplitMultiValueString(value);

                var multivalueObjectParms = multivalueStringParms != null && multivalueStringParms.Any() ? 
                    ValuePersistenceHelper.StringsToObjects(multivalueStringParms, _reportSettingDefinition.ValueType) : 
                    null;

                object arginline = _collectionMethodArg?.Evaluate(report, row);
                return CollectionMethodHelper.EvaluateCollectionMethod(_collectionMethodType, arginline,
                    multivalueObjectParms != null ? new ArrayList(multivalueObjectParms.ToArray()) : null, unknownValue);
            }

            // Single-valued settings, and multivalue settings outside Value mode, are parsed
            // whole: by CriSettingsHelper in legacy mode and by ValuePersistenceHelper otherwise.
            if (LegacySettingMode)
                return CriSettingsHelper.EvalSettingValue(value, _reportSettingDefinition.ValueType);

            return ValuePersistenceHelper.StringToObject(value, _reportSettingDefinition.ValueType);
        }

        #region IExpr members
        /// <summary>
        /// Reports the static type of Evaluate's result, and every mode but Value reports String.
        /// In current mode, a multivalue setting's type follows the collection method: Contains
        /// gives Boolean; Count, IndexOf, LastIndexOf and BinarySearch give Int32; Index gives the
        /// element type derived from ValueType.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            // if the values are being used, return the right type
            if (_whatToReturn == WhatToReturn.Value)
            {
                if (_reportSettingDefinition.IsMultivalue)
                {
                    // Legacy multivalue settings report Object whatever collection method is set.
                    if (LegacySettingMode)
                        return TypeCode.Object; // a resizeable array.

                    switch (_collectionMethodType)
                    {
                        case CollectionMethodType.Value: 
                            return TypeCode.Object; // resizeable array.
                        case CollectionMethodType.Index: 
                            return ValuePersistenceHelper.TypeCodeFromValueType(_reportSettingDefinition.ValueType);
                        case CollectionMethodType.Count:
                            return TypeCode.Int32;
                        case CollectionMethodType.Contains:
                            return TypeCode.Boolean;
                        case CollectionMethodType.IndexOf:
                        case CollectionMethodType.LastIndexOf:
                        case CollectionMethodType.BinarySearch: 
                            return TypeCode.Int32;
                        default: 
                            return TypeCode.Object;
                    }
                }

                // Legacy single values follow this fixed mapping. Length is reported as Double,
                // and Font and RSize as String.
                if (LegacySettingMode)
                {
                    switch (_reportSettingDefinition.ValueType)
                    {
                        case SettingValueType.Boolean:
                            return TypeCode.Boolean;
                        case SettingValueType.Integer:
                            return TypeCode.Int32;
                        case SettingValueType.Real:
                            return TypeCode.Double;
                        case SettingValueType.String:
                        case SettingValueType.Font:
                        case SettingValueType.RSize:
                            return TypeCode.String;
                        case SettingValueType.Length:
                            return TypeCode.Double;
                        case SettingValueType.DateTime:
                            return TypeCode.DateTime;
                        case SettingValueType.DataProvider:
                        default:
                            return TypeCode.Object;
                    }
                }

                // Current mode delegates the mapping to ValuePersistenceHelper.
                return ValuePersistenceHelper.TypeCodeFromValueType(_reportSettingDefinition.ValueType);
            }

            // if the Name is being used, then force return type string
            return TypeCode.String;
        }

        /// <summary>
        /// Never constant, because the value comes from the report's runtime settings on every
        /// evaluation.
        /// </summary>
        public bool IsConstant()
        {
            return false;
        }

        /// <summary>
        /// There is nothing to fold, so the node returns itself.
        /// </summary>
        public IExpr ConstantOptimization()
        {
            return this;
        }

        /// <summary>
        /// Produces the result in three stages: find the setting's stored string, convert it in
        /// EvaluateSetting, then, in DiaplayValue mode, turn the converted value into user text.
        /// Prompt is answered first and needs no stored value.
        /// </summary>
        public object Evaluate(Report report, Row row)
        {
            // early exit if asking for the display name
            if (_whatToReturn == WhatToReturn.Prompt)
            {
                // The localization key, when present, is applied with DisplayName as the fallback
                // text.
                if (!string.IsNullOrEmpty(_reportSettingDefinition.DisplayNameLocalizationKey))
                {
                    return LocalizationManager.ApplyLocalization(report, _reportSettingDefinition.DisplayNameLocalizationKey, _reportSettingDefinition.DisplayName);
                }

                return _reportSettingDefinition.DisplayName;
            }

            var retVal = (object)null;

            RuntimeReportSetting runtimeSetting;
            // Shared settings are read from the report by id, and a failed lookup sets
            // runtimeSetting to null so the defaults below apply. Other settings are looked up by
            // name, and a null ReportSettings collection also gives null.
            if (_reportSettingDefinition.SharedSettingDefinitionId.HasValue)
            {
                if (!report.TryGetSharedSettingValue(_reportSettingDefinition.SharedSettingDefinitionId.Value, out runtimeSetting))
                {
                    runtimeSetting = null;
                }
            }
            else
            {
                runtimeSetting = report.ReportSettings?[_reportSettingDefinition.Name];
            }

            // Precedence is the runtime value, then the definition's non-empty DefaultValue, then
            // the type default from GetDefaultValueForType. For example, a setting absent from the
            // report with an empty DefaultValue takes the type default.
            string settingValue;

            // Handle the case where the setting (runtimeSetting) doesn't exist.
            // Use the default.
            if (runtimeSetting != null)
            {
                // If we have the new needed variables...
                if (_reportSettingDefinition.ValueType == SettingValueType.DataProvider)
                {
                    // If we have a configurable data provider...
                    if ((_reportSettingDefinition.DataProviderSetting is IDataProviderReportSettingMergeable mergeable) && 
                        runtimeSetting.IsMergeable && 
                        runtimeSetting.MergeableValues != null && 
                        runtimeSetting.MergeableValues.Count > 0)
                    {
                        // Mergeable providers combine the merged values with the current value
                        // into one string. This needs IsMergeable and at least one merged value;
                        // otherwise the plain value is used.
                        settingValue = mergeable.GetMergedValue(runtimeSetting.MergeableValues, runtimeSetting.Value);
                    }
                    else
                    {
                        settingValue = runtimeSetting.Value;
                    }
                }
                else
                {
                    settingValue = runtimeSetting.Value;
                }
            }
            else if (string.IsNullOrEmpty(_reportSettingDefinition.DefaultValue))
            {
                settingValue = ReportSettingDefinition.GetDefaultValueForType(_reportSettingDefinition.ValueType);
            }
            else
            {
                settingValue = _reportSettingDefinition.DefaultValue;
            }

            // Conversion runs in DiaplayValue mode too, because the display formatting below works
            // from the converted value.
            retVal = EvaluateSetting(settingValue, report, row);

            // Data-provider settings are excluded because EvaluateSetting already returned their
            // display text. A null converted value is returned as null.
            if (_whatToReturn == WhatToReturn.DiaplayValue && retVal != null && _reportSettingDefinition.ValueType != SettingValueType.DataProvider)
            {
                // In legacy display, a select-from match returns its display name, and a standard
                // list is consulted only when the value is a string. A Length value is formatted
                // with units. With no match, the converted value is returned as it is.
                if (LegacySettingMode)
                {
                    if (_reportSettingDefinition.SelectFromValues != null)
                    {
                        if (TryLookupSelectFromValueName(report, retVal, out string displayName))
                        {
                            return displayName;
                        }
                    }
                    else if (_reportSettingDefinition.UseStandardSelectFromValues &&
                             !String.IsNullOrWhiteSpace(_reportSettingDefinition.StandardSelectFromValuesName))
                    {
                        if (retVal is string settingValueString &&
                            TryLookupStandardValueDisplayName(settingValueString, _reportSettingDefinition.StandardSelectFromValuesName, report.ReportDefinition, out string displayName))
                        {
                            retVal = displayName;
                        }
                    }
                    else if (_reportSettingDefinition.ValueType == SettingValueType.Length)
                    {
                        // The value is reparsed from its string form as a double. Native units
                        // come from the row's R when it is present, and from the default native
                        // set otherwise. Output uses the report's OutputUnitsSet with the fixed
                        // Length arguments shown.
                        double oInternal = (double)CriSettingsHelper.EvalSettingValue(retVal.ToString(), _reportSettingDefinition.ValueType);
                        UnitsSet OInputSet = null;
                        if (row != null && row.R != null)
                        {
                            OInputSet = UnitsManager.LoadNativeUnitsSet(row.R.NativeUnitsSet);
                        }
                        else
                        {
                            OInputSet = UnitsManager.LoadDefaultNativeUnitsSet();
                        }

                        return UnitsManager.ApplyUnits(oInternal, "Length", true, false,
                                               "f=fis", OInputSet, report.OutputUnitsSet);
                    }
                }
                else
                {
                    // Native units for formatting come from the row's R when it is available, and
                    // from the default native set otherwise.
                    var nativeUnits = row != null && row.R != null ? UnitsManager.LoadNativeUnitsSet(row.R.NativeUnitsSet) : UnitsManager.LoadDefaultNativeUnitsSet();

                    if (_reportSettingDefinition.IsMultivalue)
                    {
                        // Multivalue display text depends on the collection method. A method not
                        // listed here falls out of the switch, and the converted value is returned
                        // unchanged.
                        switch (_collectionMethodType)
                        {
                            case CollectionMethodType.Value:
                            {
                                // The Value method re-splits the raw stored string instead of
                                // using retVal, so that each element can be mapped to display text
                                // separately.
                                var multivalueStringParms = ValuePersistenceHelper.SplitMultiValueString(settingValue);

                                IEnumerable<string> parms;
                                // Each element is replaced by its select-from display name when
                                // one exists and kept as stored otherwise. For example, with a
                                // list mapping display "High" to stored "3", the parts "3" and "9"
                                // become "High" and "9".
                                if (_reportSettingDefinition.SelectFromValues != null)
                                {
                                    var displayStrings = new List<string>(multivalueStringParms.Count());
                                    foreach (var s in multivalueStringParms)
                                    {
                                        if (TryLookupSelectFromValueName(report, s, out string displayName))
                                        {
                                            displayStrings.Add(displayName);
                                        }
                                        else
                                        {
                                            displayStrings.Add(s);
                                        }
                                    }

                                    parms = displayStrings;
                                }
                                else if (_reportSettingDefinition.UseStandardSelectFromValues &&
                                         !String.IsNullOrWhiteSpace(_reportSettingDefinition.StandardSelectFromValuesName))
                                {
                                    var displayStrings = new List<string>(multivalueStringParms.Count());
                                    foreach (var s in multivalueStringParms)
                                    {
                                        if (TryLookupStandardValueDisplayName(s, _reportSettingDefinition.StandardSelectFromValuesName, report.ReportDefinition, out string displayName))
                                        {
                                            displayStrings.Add(displayName);
                                        }
                                        else
                                        {
                                            displayStrings.Add(s);
                                        }
                                    }

                                    parms = displayStrings;
                                }
                                else if (_reportSettingDefinition.UseEmbeddedSelectFromValues &&
                                         !String.IsNullOrWhiteSpace(_reportSettingDefinition.EmbeddedSelectFromValuesName))
                                {
                                    var displayStrings = new List<string>(multivalueStringParms.Count());
                                    foreach (var s in multivalueStringParms)
                                    {
                                        if (TryLookupEmbeddedValueDisplayName(s, _reportSettingDefinition.EmbeddedSelectFromValuesName, report.ReportDefinition, out string displayName))
                                        {
                                            displayStrings.Add(displayName);
                                        }
                                        else
                                        {
                                            displayStrings.Add(s);
                                        }
                                    }

                                    parms = displayStrings;
                                }
                                else
                                {
                                    // With no list, the elements are typed by ValueType and
                                    // formatted as user strings with units. No elements gives
                                    // null.
                                    var multivalueObjectParms = multivalueStringParms?.Count() > 0 ? ValuePersistenceHelper.StringsToObjects(multivalueStringParms, _reportSettingDefinition.ValueType) : null;

                                    parms = multivalueObjectParms != null && multivalueObjectParms.Any() ?
                                            ValuePersistenceHelper.ObjectsToUserStrings(multivalueObjectParms, _reportSettingDefinition.ValueType, nativeUnits, report.OutputUnitsSet) :
                                            null;
                                }

                                // ValuePersistenceHelper joins the chosen parts into one
                                // multivalue display string.
                                return ValuePersistenceHelper.MakeMultiValueUserDisplayString(parms);
                            }
                            // Contains is shown as Boolean text, and the index and count methods
                            // as integer text. Index formats its element with the setting's own
                            // ValueType.
                            case CollectionMethodType.Contains:
                                return ValuePersistenceHelper.ObjectToUserString(retVal, SettingValueType.Boolean, nativeUnits, report.OutputUnitsSet);
                            case CollectionMethodType.IndexOf:
                            case CollectionMethodType.LastIndexOf:
                            case CollectionMethodType.BinarySearch:
                            case CollectionMethodType.Count:
                                return ValuePersistenceHelper.ObjectToUserString(retVal, SettingValueType.Integer, nativeUnits, report.OutputUnitsSet);
                            case CollectionMethodType.Index:
                                return ValuePersistenceHelper.ObjectToUserString(retVal, _reportSettingDefinition.ValueType, nativeUnits, report.OutputUnitsSet);
                        }
                    }
                    else
                    {
                        // For a single value, a select-from match is looked up by the raw stored
                        // string and returns its display name. Standard and embedded lists are
                        // tried with the value as a string or, failing that, with its persisted
                        // string form. With no list at all, the value is formatted with units. A
                        // miss in any list leaves the converted value as the result.
                        if (_reportSettingDefinition.SelectFromValues != null)
                        {
                            if (TryLookupSelectFromValueName(report, settingValue, out string displayName))
                            {
                                return displayName;
                            }
                        }
                        else if (_reportSettingDefinition.UseStandardSelectFromValues && 
                                 !String.IsNullOrWhiteSpace(_reportSettingDefinition.StandardSelectFromValuesName))
                        {
                            if (retVal is string settingValueString &&
                                TryLookupStandardValueDisplayName(settingValueString, _reportSettingDefinition.StandardSelectFromValuesName, report.ReportDefinition, out string displayName))
                            {
                                retVal = displayName;
                            }
                            else if (ValuePersistenceHelper.TryObjectToString(retVal, _reportSettingDefinition.ValueType, out settingValueString) &&
                                     TryLookupStandardValueDisplayName(settingValueString, _reportSettingDefinition.StandardSelectFromValuesName, report.ReportDefinition, out displayName))
                            {
                                retVal = displayName;
                            }
                        }

                        else if (_reportSettingDefinition.UseEmbeddedSelectFromValues &&
                                 !String.IsNullOrEmpty(_reportSettingDefinition.EmbeddedSelectFromValuesName))
                        {
                            if (retVal is string settingValueString &&
                                TryLookupEmbeddedValueDisplayName(settingValueString, _reportSettingDefinition.EmbeddedSelectFromValuesName, report.ReportDefinition, out string displayName))
                            {
                                retVal = displayName;
                            }
                            else if (ValuePersistenceHelper.TryObjectToString(retVal, _reportSettingDefinition.ValueType, out settingValueString) &&
                                     TryLookupEmbeddedValueDisplayName(settingValueString, _reportSettingDefinition.EmbeddedSelectFromValuesName, report.ReportDefinition, out displayName))
                            {
                                retVal = displayName;
                            }
                        }
                        else
                        {
                            return ValuePersistenceHelper.ObjectToUserString(retVal, _reportSettingDefinition.ValueType, nativeUnits, report.OutputUnitsSet);
                        }
                    }
                }
            }
            // Reached by the non-display modes and by every display path that did not return
            // earlier.
            return retVal;
        }

        /// <summary>
        /// The typed accessors convert Evaluate's result with the invariant culture. Convert maps
        /// null to 0, so a missing value reads as zero here.
        /// </summary>
        public double EvaluateDouble(Report report, Row row)
        {
            object retVal = Evaluate(report, row);

            return Convert.ToDouble(retVal, System.Globalization.CultureInfo.InvariantCulture);
        }

        public decimal EvaluateDecimal(Report report, Row row)
        {
            object retVal = Evaluate(report, row);

            return Convert.ToDecimal(retVal, System.Globalization.CultureInfo.InvariantCulture);
        }

        public int EvaluateInt32(Report report, Row row)
        {
            object retVal = Evaluate(report, row);

            return Convert.ToInt32(retVal, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A null result becomes an empty string rather than null.
        /// </summary>
        public string EvaluateString(Report report, Row row)
        {
            object retVal = Evaluate(report, row);

            if (retVal != null)
            {
                return retVal.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Convert maps a null result to DateTime.MinValue.
        /// </summary>
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            object retVal = Evaluate(report, row);

            return Convert.ToDateTime(retVal, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Convert maps a null result to false. A string result must read True or False, ignoring
        /// case, or Convert throws.
        /// </summary>
        public bool EvaluateBoolean(Report report, Row row)
        {
            object retVal = Evaluate(report, row);

            return Convert.ToBoolean(retVal, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reverse lookup in the definition's SelectFromValues, whose keys are display names and
        /// whose values are stored strings. The first entry whose value equals the value's string
        /// form, or a Color's named colour, gives the key. The key is then localized when
        /// SelectFromValuesLocalizationKeys maps it. An empty display name counts as no match.
        /// </summary>
        bool TryLookupSelectFromValueName(Report report, object value, out string displayName)
        {
            displayName = null;
            // value must be non-null, since ToString is called on it.
            var settingValueString = value.ToString();
            string colorName = null;
            if (_reportSettingDefinition.ValueType == SettingValueType.Color && value is Color color)
            {
                // lookup by hex colour value, as well as name
                colorName = GetColourName(color);
            }

            foreach (var kvp in _reportSettingDefinition.SelectFromValues)
            {
                if (kvp.Value.Equals(settingValueString) ||
                    (colorName != null && kvp.Value.Equals(colorName)))
                {
                    displayName = kvp.Key;
                    break;
                }
            }

            if (!string.IsNullOrEmpty(displayName) &&
                _reportSettingDefinition.SelectFromValuesLocalizationKeys != null &&
                _reportSettingDefinition.SelectFromValuesLocalizationKeys.TryGetValue(displayName, out string localizationKey))
            {
                displayName = LocalizationManager.ApplyLocalization(report, localizationKey, displayName);
            }

            return !string.IsNullOrEmpty(displayName);
        }

        /// <summary>
        /// Searches the report definition's data providers in order for one that implements
        /// IReportSettingsHelper and lists the named set. It returns the first key in that set
        /// whose value equals settingValue. A set that lacks the value does not end the search, so
        /// later providers listing the same name are still tried.
        /// </summary>
        bool TryLookupStandardValueDisplayName(string settingValue, string selectFromValuesName, ReportDefn reportDefinition, out string displayName)
        {
            if (!string.IsNullOrWhiteSpace(selectFromValuesName))
            {
                var allDataProviders = DataProviderHelper.GetDataProvidersFromReport(reportDefinition);
                if (allDataProviders != null)
                {
                    foreach (var dataProviderSetting in allDataProviders)
                    {
                        if (dataProviderSetting is IReportSettingsHelper reportSettingHelper)
                        {
                            // The == true test treats a null name list as not listing the set.
                            if (reportSettingHelper.SelectFromValuesSetsNames?.Contains(selectFromValuesName) == true)
                            {
                                var values = reportSettingHelper.GetSelectFromValuesSet(selectFromValuesName);
                                // ContainsValue screens the set first; the key loop then finds
                                // which display name owns the value.
                                if (values.ContainsValue(settingValue))
                                {
                                    foreach (string key in values.Keys)
                                    {
                                        if (values[key] == settingValue)
                                        {
                                            displayName = key;
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            displayName = null;
            return false;
        }

        /// <summary>
        /// The same reverse lookup, run against an embedded value list found by name in the report
        /// definition. A missing entry, or one that is not an EmbeddedValueList, yields no match.
        /// </summary>
        bool TryLookupEmbeddedValueDisplayName(string settingValue, string embeddedListName, ReportDefn reportDefinition, out string displayName)
        {
            if (!string.IsNullOrWhiteSpace(embeddedListName))
            {
                var embeddedList = reportDefinition.LUEmbeddedValueLists[embeddedListName] as EmbeddedValueList;
                if (embeddedList != null)
                {
                    var values = embeddedList.GetSettingSelectFromValues();
                    if (values.ContainsValue(settingValue))
                    {
                        foreach (string key in values.Keys)
                        {
                            if (values[key] == settingValue)
                            {
                                displayName = key;
                                return true;
                            }
                        }
                    }
                }
            }

            displayName = null;
            return false;
        }

        /// <summary>
        /// Converts the WPF colour through its string form into a System.Drawing colour. It returns
        /// the Name only when the result is non-empty and marked as a named colour, and null
        /// otherwise, which leaves only the string match in TryLookupSelectFromValueName.
        /// </summary>
        string GetColourName(Color colourValue)
        {
            System.Drawing.Color systemColor = (System.Drawing.ColorTranslator.FromHtml(colourValue.ToString()));
            if (systemColor != System.Drawing.Color.Empty && systemColor.IsNamedColor)
            {
                return systemColor.Name;
            }

            return null;
        }
        #endregion
    }

    /// <summary>
    /// This class returns the report setting object from the report for the report parameter passed in (arg).
    /// </summary>
    [Serializable]
    internal class FunctionReportSettingCollection : IExpr
    {
        /// <summary>
        /// Map from setting name to definition. Entries that are not a ReportSettingDefinition are
        /// treated as absent.
        /// </summary>
        readonly IDictionary _settings;
        IExpr _argExpr;
        /// <summary>
        /// Chooses between shared-setting and report-setting wording for the two exception messages
        /// below.
        /// </summary>
        readonly bool _isShared;

        public FunctionReportSettingCollection(IDictionary settings, IExpr argument, bool isShared)
        {
            _settings = settings;
            _argExpr = argument;
            _isShared = isShared;
        }

        string NullArgumentExceptionResourceKey
        {
            get
            {
                return _isShared
                    ? "RDLEngine_FunctionSharedSettingCollection_NullArgumentException"
                    : "RDLEngine_FunctionReportSettingCollection_NullArgumentException";
            }
        }

        string InvalidArgumentExceptionResourceKey
        {
            get
            {
                return _isShared
                    ? "RDLEngine_FunctionSharedSettingCollection_InvalidArgumentExceptionFormat"
                    : "RDLEngine_FunctionReportSettingCollection_InvalidArgumentExceptionFormat";
            }
        }

        #region IExpr Members

        /// <summary>
        /// Object, since the resolved setting and its type are known only at evaluation.
        /// </summary>
        public virtual TypeCode GetTypeCode()
        {
            return TypeCode.Object;
        }

        public virtual bool IsConstant()
        {
            // Optimization handles all conditions
            return false;
        }

        /// <summary>
        /// When the name expression folds to a constant, this node is replaced by a Value-mode
        /// FunctionReportSetting for that definition, so the name is resolved once. A null name, or
        /// a name with no definition, throws here. A name that is not constant leaves this node in
        /// place to resolve on each Evaluate.
        /// </summary>
        public virtual IExpr ConstantOptimization()
        {
            _argExpr = _argExpr.ConstantOptimization();
            if (_argExpr.IsConstant())
            {
                // Evaluated with no report or row, which a constant expression permits.
                var name = _argExpr.EvaluateString(null, null);
                if (name == null)
                    throw new Exception(EngineResourceHelper.GetResourceString(NullArgumentExceptionResourceKey));

                var settingDefinition = _settings[name] as ReportSettingDefinition;
                if (settingDefinition != null)
                    return new FunctionReportSetting(settingDefinition, FunctionReportSetting.WhatToReturn.Value, null);

                throw new Exception(string.Format(System.Globalization.CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString(InvalidArgumentExceptionResourceKey), name));
            }

            return this;
        }

        /// <summary>
        /// Resolves the name on every call and evaluates a new Value-mode FunctionReportSetting.
        /// Unlike ConstantOptimization, an unknown name gives null instead of an exception.
        /// </summary>
        public virtual object Evaluate(Report report, Row row)
        {
            string argVal = _argExpr.EvaluateString(report, row);

            // A null report setting is valid, because a report explicitly may not have (or want) a
            // setting with that name.
            if (argVal == null)
                return null;
            var settingDefinition = _settings[argVal] as ReportSettingDefinition;
            if (settingDefinition != null)
            {
                // No collection method is set on this instance, so a multivalue setting uses the
                // default Value method.
                var functionReportSetting =
                    new FunctionReportSetting(settingDefinition, FunctionReportSetting.WhatToReturn.Value, null);
                return functionReportSetting.Evaluate(report, row);
            }

            return null;
        }

        /// <summary>
        /// These are invariant-culture conversions of Evaluate's result. A null result, such as one
        /// from an unknown name, becomes 0 here.
        /// </summary>
        public virtual double EvaluateDouble(Report report, Row row)
        {
            object retVal = Evaluate(report, row);

            return Convert.ToDouble(retVal, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        public virtual decimal EvaluateDecimal(Report report, Row row)
        {
            object retVal = Evaluate(report, row);

            return Convert.ToDecimal(retVal, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        public virtual int EvaluateInt32(Report report, Row row)
        {
            object retVal = Evaluate(report, row);

            return Convert.ToInt32(retVal, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Convert.ToString turns a null result into an empty string.
        /// </summary>
        public virtual string EvaluateString(Report report, Row row)
        {
            return Convert.ToString(Evaluate(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        public virtual DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(Evaluate(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        public virtual bool EvaluateBoolean(Report report, Row row)
        {
            return Convert.ToBoolean(Evaluate(report, row), System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
