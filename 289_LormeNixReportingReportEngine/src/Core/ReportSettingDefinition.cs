using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Resources;
using System;
using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Describes a setting for the report.
    /// </summary>
    public class ReportSettingDefinition : ReportLink
    {
        private string _group;
        private string _name;
        private string _displayName;
        private string _description;
        private SettingValueType _valueType;
        private SettingSelectFromValuesDictionary _selectFromValues;
        private Guid? _dataProviderSettingId;
        private IDataProviderReportSetting _dataProviderSetting;
        private string _dataProviderSettingConfiguration;

        private string _defaultValue;
        private bool _isMultivalue;

        private bool _useStandardSelectFromValues;
        private string _standardSelectFromValuesName;
        private bool _useEmbeddedSelectFromValues;
        private string _embeddedSelectFromValuesName;
        private int _sortOrder;
        private string _controllingSettingName;
        private bool _controllingSettingSetState;
        private bool _hideIfControllingSettingIsSet;
        private bool _disableIfControllingSettingIsSet;
        private bool _useDefaultIfHidden;
        private int _indentLevel;
        private Guid? _sharedSettingDefinitionId;
        private bool _isReferenced;

        /// <summary>
        /// Localization keys are derived data and are excluded from serialization. They stay null
        /// until InitialiseLocalizationKeys runs again.
        /// </summary>
        [NonSerialized]
        private string _displayNameLocalizationKey;
        [NonSerialized]
        private string _descriptionLocalizationKey;
        [NonSerialized]
        private string _groupLocalizationKey;
        [NonSerialized]
        private Dictionary<string, string> _selectFromValuesLocalizationKeys;

        /// <summary>
        /// Comparer to sort the parameters by the SortOrder property.
        /// </summary>
        public static readonly IComparer<ReportSettingDefinition> CompareBySortOrder = new BySortOrder();

        /// <summary>
        /// Group of the setting.
        /// </summary>
        public string Group
        {
            get { return _group; }
            set { _group = value; }
        }

        /// <summary>
        /// Name of the setting.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Display name to be shown for this setting.
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Description for this setting.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Type of value for the setting.
        /// </summary>
        public SettingValueType ValueType
        {
            get { return _valueType; }
            set { _valueType = value; }
        }

        /// <summary>
        /// Collection of setting values to be selected from.
        /// </summary>
        public SettingSelectFromValuesDictionary SelectFromValues
        {
            get { return _selectFromValues; }
            set { _selectFromValues = value; }
        }

        /// <summary>
        /// Id of DataProvider specified for this setting.
        /// </summary>
        public Guid? DataProviderSettingId
        {
            get { return _dataProviderSettingId; }
            set { _dataProviderSettingId = value; }
        }

        /// <summary>
        /// Data provider setting resolved for this setting. Used in data driven settings.
        /// </summary>
        public IDataProviderReportSetting DataProviderSetting
        {
            get { return _dataProviderSetting; }
            set { _dataProviderSetting = value; }
        }

        /// <summary>
        /// Configuration of the data provider for this setting.
        /// </summary>
        public string DataProviderSettingConfiguration
        {
            get { return _dataProviderSettingConfiguration; }
            set { _dataProviderSettingConfiguration = value; }
        }

        /// <summary>
        /// Indicates whether the setting is a multi-value setting.
        /// </summary>
        public bool IsMultivalue
        {
            get { return _isMultivalue; }
            set { _isMultivalue = value; }
        }

        /// <summary>
        /// Specify the default value for the setting.
        /// </summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
            set{ _defaultValue = value; }
        }

        /// <summary>
        /// Defines the order the object appear in nested report wizards and editing dialogs.
        /// </summary>
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        /// <summary>
        /// Name of setting that controls whether this setting is visible or not.
        /// </summary>
        public string ControllingSettingName
        {
            get { return _controllingSettingName; }
            set { _controllingSettingName = value; }
        }

        /// <summary>
        /// If this is true then this setting will be hidden if the controlling setting is set.
        /// </summary>
        public bool HideIfControllingSettingIsSet
        {
            get { return _hideIfControllingSettingIsSet; }
            set { _hideIfControllingSettingIsSet = value; }
        }

        /// <summary>
        /// If this is true then this setting will be disabled if the controlling setting is set.
        /// </summary>
        public bool DisableIfControllingSettingIsSet
        {
            get { return _disableIfControllingSettingIsSet; }
            set { _disableIfControllingSettingIsSet = value; }
        }

        /// <summary>
        /// Determines at which SettingState this setting should be controlled.
        /// </summary>

        public bool ControllingSettingSetState
        {
            get { return _controllingSettingSetState; }
            set { _controllingSettingSetState = value; }
        }

        /// <summary>
        /// This indicates whether the host application should use values it
        /// has configured for the select from values for this setting.
        /// </summary>
        public bool UseStandardSelectFromValues
        {
            get { return _useStandardSelectFromValues; }
            set { _useStandardSelectFromValues = value; }
        }

        /// <summary>
        /// Name of the parameter to use for the standard select from values,
        /// when UseStandardSelectFromValues is true.
        /// </summary>
        public string StandardSelectFromValuesName
        {
            get { return _standardSelectFromValuesName; }
            set { _standardSelectFromValuesName = value; }
        }

        /// <summary>
        /// Determines whether the setting uses embedded select from values.
        /// </summary>
        public bool UseEmbeddedSelectFromValues
        {
            get { return _useEmbeddedSelectFromValues; }
            set { _useEmbeddedSelectFromValues = value; }
        }

        /// <summary>
        /// Name of the parameter to use for the embedded select from values,
        /// when UseEmbeddedSelectFromValues is true.
        /// </summary>
        public string EmbeddedSelectFromValuesName
        {
            get { return _embeddedSelectFromValuesName; }
            set { _embeddedSelectFromValuesName = value; }
        }

        /// <summary>
        /// Determines whether the setting should always use the default value if hidden.
        /// </summary>
        public bool UseDefaultIfHidden
        {
            get { return _useDefaultIfHidden; }
            set { _useDefaultIfHidden = value; }
        }

        /// <summary>
        /// Specifies the indentation level of this parameter.
        /// </summary>
        public int IndentLevel
        {
            get { return _indentLevel; }
            set { _indentLevel = value; }
        }

        /// <summary>
        /// Gets or sets Shared Setting Definition Id.
        /// </summary>
        public Guid? SharedSettingDefinitionId
        {
            get { return _sharedSettingDefinitionId; }
            set { _sharedSettingDefinitionId = value; }
        }

        /// <summary>
        /// Gets a boolean value indicating whether this is a shared setting or not.
        /// </summary>
        public bool IsShared { get { return _sharedSettingDefinitionId != null; } }

        /// <summary>
        /// Gets a boolean value indicating whether this setting has been referenced by the report or not.
        /// </summary>
        public bool IsReferenced { get { return _isReferenced; } }

        /// <summary>
        /// Gets the localization key for the Group property.
        /// </summary>
        public string GroupLocalizationKey { get { return _groupLocalizationKey; } }

        /// <summary>
        /// Gets the localization key for the DisplayName property.
        /// </summary>
        public string DisplayNameLocalizationKey { get { return _displayNameLocalizationKey; } }

        /// <summary>
        /// Gets the localization keys for the Description property.
        /// </summary>
        public string DescriptionLocalizationKey { get { return _descriptionLocalizationKey; } }

        /// <summary>
        /// Gets the localization keys for the SelectFromValues property.
        /// </summary>
        public Dictionary<string, string> SelectFromValuesLocalizationKeys { get { return _selectFromValuesLocalizationKeys; } }

        /// <summary>
        /// Initializes a new instance of the ReportSettingDefinition class.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="settingDefinition"></param>
        internal ReportSettingDefinition(Guid id, string name, string settingDefinition) : this(null, null, XmlNodeFromDefinitionString(settingDefinition))
        {
            // The name argument replaces any Name attribute in the XML, and the shared id makes
            // IsShared true. Both must be set before InitialiseLocalizationKeys, because the key
            // prefix depends on IsShared.
            _name = name;
            _sharedSettingDefinitionId = id;

            // This path builds keys at once. The public constructor leaves every key null until
            // UpdateLocalization runs.
            InitialiseLocalizationKeys();
        }

        /// <summary>
        /// Initializes a new instance of the ReportSettingDefinition class.
        /// </summary>
        /// <param name="reportDefinition"></param>
        /// <param name="reportLink"></param>
        /// <param name="node"></param>
        public ReportSettingDefinition(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink)
        {
            _dataProviderSettingId = null;

            // A null node yields a setting with every field at its default and no name.
            if (node == null)
                return;

            // Interpret attributes first.
            foreach (XmlAttribute attribute in node.Attributes)
            {
                switch (attribute.LocalName)
                {
                    case "Group":
                        _group = attribute.Value;
                        break;
                    case "Name":
                        _name = attribute.Value;
                        break;
                    case "DisplayName":
                        _displayName = attribute.Value;
                        break;
                    case "Description":
                        _description = attribute.Value;
                        break;
                    case "ValueType":
                        // Parsing is case-insensitive, and an unrecognised name becomes String.
                        // Enum.TryParse also accepts numeric text.
                        _valueType = ConvertToValueType(attribute.Value);
                        break;
                    case "DefaultValue":
                        _defaultValue = attribute.Value;
                        break;
                    case "SortOrder":
                        _sortOrder = XmlUtil.Integer(attribute.Value);
                        break;
                    default:
                        break;
                }
            }

            // Now interpret elements
            foreach (XmlNode node2 in node.ChildNodes)
            {
                if (node2.NodeType != XmlNodeType.Element)
                    continue;

                if (node2.Name == "SelectFromValues")
                {
                    foreach (XmlNode node3 in node2.ChildNodes)
                    {
                        if (node3.NodeType == XmlNodeType.Element && node3.Name == "SelectFromValue")
                        {
                            // The dictionary is created on the first SelectFromValue element, even
                            // if that element is later skipped. It can therefore be non-null but
                            // empty, while a list with no such elements leaves it null.
                            if (_selectFromValues == null)
                            {
                                _selectFromValues = new SettingSelectFromValuesDictionary();
                            }
                            string label = null;
                            string value = null;
                            foreach (XmlAttribute attr in node3.Attributes)
                            {
                                switch (attr.LocalName)
                                {
                                    case "Label":
                                        label = attr.Value;
                                        break;
                                    case "Value":
                                        value = attr.Value;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // An entry lacking either a Label or a Value attribute is dropped
                            // without a log entry.
                            if (label != null && value != null)
                            {
                                _selectFromValues.Add(label, value);
                            }
                        }
                    }
                    // This skips the switch below, since SelectFromValues is fully handled here.
                    continue;
                }

                switch (node2.Name)
                {
                    case "ControllingSettingName":
                        _controllingSettingName = node2.InnerText;
                        break;
                    // Both element names set the same flag. When both appear, the later one in the
                    // document wins.
                    case "HideIfControllingSettingIsSet":
                    case "HideIfControllingSettingIsFalse":
                        // Log is null when there is no report definition, as on the shared-setting
                        // path.
                        _hideIfControllingSettingIsSet = XmlUtil.Boolean(node2.InnerText, reportDefinition?.Log);
                        break;
                    case "DisableIfControllingSettingIsSet":
                    case "DisableIfControllingSettingIsFalse":
                        _disableIfControllingSettingIsSet = XmlUtil.Boolean(node2.InnerText, reportDefinition?.Log);
                        break;
                    case "ControllingSettingSetState":
                        _controllingSettingSetState = XmlUtil.Boolean(node2.InnerText, reportDefinition?.Log);
                        break;
                    case "UseStandardSelectFromValues":
                        _useStandardSelectFromValues = XmlUtil.Boolean(node2.InnerText, reportDefinition?.Log);
                        break;
                    case "StandardSelectFromValuesName":
                        _standardSelectFromValuesName = node2.InnerText;
                        break;
                    case "UseEmbeddedSelectFromValues":
                        _useEmbeddedSelectFromValues = XmlUtil.Boolean(node2.InnerText, reportDefinition?.Log);
                        break;
                    case "EmbeddedSelectFromValuesName":
                        _embeddedSelectFromValuesName = node2.InnerText;
                        break;
                    case "UseDefaultIfHidden":
                        _useDefaultIfHidden = XmlUtil.Boolean(node2.InnerText, reportDefinition?.Log);
                        break;
                    case "IndentLevel":
                        _indentLevel = XmlUtil.Integer(node2.InnerText);
                        break;
                    case "DataProviderSettingId":
                        // Text that is not a GUID leaves the id null, so FinalPass will not
                        // resolve a data provider.
                        if (Guid.TryParse(node2.InnerText, out var dataProviderSettingId))
                        {
                            _dataProviderSettingId = dataProviderSettingId;
                        }
                        break;
                    case "DataProviderSettingConfiguration":
                        _dataProviderSettingConfiguration = node2.InnerText;
                        break;
                    case "IsMultivalue":
                        _isMultivalue = XmlUtil.Boolean(node2.InnerText, reportDefinition?.Log);
                        break;
                    default:
                           break;
                }
            }
        }

        /// <summary>
        /// This is one-way; no shown code clears the flag. It lets UpdateLocalization include a
        /// shared setting.
        /// </summary>
        public void MarkAsReferenced()
        {
            _isReferenced = true;
        }

        /// <summary>
        /// Types not listed here get an empty string. Boolean gives "False", Integer "0", Real and
        /// Length "0.0", and Color "#000000".
        /// </summary>
        public static string GetDefaultValueForType(SettingValueType valueType)
        {
            string defaultValue = string.Empty;
            switch (valueType)
            {
                case SettingValueType.Boolean:
                    defaultValue = bool.FalseString;
                    break;
                case SettingValueType.Integer:
                    defaultValue = "0";
                    break;
                case SettingValueType.Real:
                case SettingValueType.Length:
                    defaultValue = "0.0";
                    break;
                case SettingValueType.Color:
                    defaultValue = "#000000";
                    break;
            }
            return defaultValue;
        }

        internal override void FinalPass()
        {
            // Resolve the data provider now that we have parsed the settings.
            if (_valueType == SettingValueType.DataProvider && _dataProviderSettingId != null)
            {
                //retrieve all the data providers from the report and return the one with the same id as that of the setting.
                var allDataProviders = DataProviderHelper.GetDataProvidersFromReport(OwnerReport);
                _dataProviderSetting = DataProviderHelper.GetDataProviderSettingById(allDataProviders, _dataProviderSettingId.Value);
            }
        }

        private void InitialiseLocalizationKeys()
        {
            // The group key holds no report or shared prefix, so every setting in the same group
            // maps to one key.
            const string groupLocalizationKeyFormat = "SettingsGroup!{0}";
            const string reportSettingLocalizationKeyPrefix = "ReportSettings";
            const string sharedSettingLocalizationKeyPrefix = "SharedSettings";
            const string displayNameLocalizationKeyFormat = "{0}!{1}.Prompt";
            const string descriptionLocalizationKeyFormat = "{0}!{1}.Description";
            // Select-value keys take the prefix, the setting name and a 1-based position. The
            // second value of a report setting named Color uses ReportSettings, Color and 2. Keys
            // follow list position, so reordering the values changes their keys.
            const string selectFromValuesLocalizationKeyFormat = "{0}!{1}.DisplayValue({2})";


            // Group localization keys
            if (!string.IsNullOrEmpty(_group))
            {
                _groupLocalizationKey = LocalizationManager.MakeParameterOrSettingKey(
                    groupLocalizationKeyFormat, _group);
            }

            // DisplayName localization key
            var prefix = IsShared ? sharedSettingLocalizationKeyPrefix : reportSettingLocalizationKeyPrefix;
            // The display name key is always built, even when no DisplayName is set, because
            // UpdateLocalization falls back to Name.
            _displayNameLocalizationKey = LocalizationManager.MakeParameterOrSettingKey(
                displayNameLocalizationKeyFormat, prefix, _name);

            // Description localization key
            if (!string.IsNullOrEmpty(_description))
            {
                _descriptionLocalizationKey = LocalizationManager.MakeParameterOrSettingKey(
                    descriptionLocalizationKeyFormat, prefix, _name);
            }

            // Keys are cleared before rebuilding so that entries for removed select values do not
            // linger. If the list is now empty, the dictionary stays empty rather than null.
            _selectFromValuesLocalizationKeys?.Clear();
            if (_selectFromValues != null && _selectFromValues.Count > 0)
            {
                // SelectFromValues localization keys
                if (_selectFromValuesLocalizationKeys == null)
                {
                    _selectFromValuesLocalizationKeys = new Dictionary<string, string>();
                }
                for (var i = 0; i < _selectFromValues.Names.Count; i++)
                {
                    var key = LocalizationManager.MakeParameterOrSettingKey(
                        selectFromValuesLocalizationKeyFormat, prefix, _name, i + 1);
                    _selectFromValuesLocalizationKeys[_selectFromValues.Names[i]] = key;
                }

            }
        }

        internal void UpdateLocalization(ReportDefn reportDefinition)
        {
            // Update Localization strings when processing definition
            if (reportDefinition != null && (_isReferenced || !IsShared))
            {
                // Keys are rebuilt first because Group, Name, Description or SelectFromValues may
                // have changed through their setters since the last build.
                InitialiseLocalizationKeys();
                var localizableText = reportDefinition.LocalizableTextDictionary;
                // Group
                if (!string.IsNullOrEmpty(_group))
                    localizableText[_groupLocalizationKey] = _group;

                // DisplayName
                localizableText[_displayNameLocalizationKey] = (!string.IsNullOrEmpty(_displayName)) ? _displayName : _name;

                // Description
                if (!string.IsNullOrEmpty(_description))
                    localizableText[_descriptionLocalizationKey] = _description;

                // SelectFromValues
                if (_selectFromValuesLocalizationKeys != null)
                {
                    // Each select-value key maps back to its entry from Names. The indexer
                    // overwrites, so repeated calls do not throw on existing keys.
                    foreach (var kv in _selectFromValuesLocalizationKeys)
                        localizableText[kv.Value] = kv.Key;
                }

            }
        }

        /// <summary>
        /// Never throws; any unparseable text maps to String.
        /// </summary>
        private static SettingValueType ConvertToValueType(string valueType)
        {
            if (!Enum.TryParse(valueType, true, out SettingValueType svt))
            {
                svt = SettingValueType.String;
            }
            return svt;
        }

        private static XmlNode XmlNodeFromDefinitionString(string settingDefinition)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Malformed XML raises an XmlException here, before any field is set.
            xmlDoc.LoadXml(settingDefinition);
            return xmlDoc.DocumentElement;
        }

        public override string ToString()
        {
            // This may return null when no name was read.
            return _name;
        }

        class BySortOrder : IComparer<ReportSettingDefinition>
        {
            #region IComparer Members

            public int Compare(ReportSettingDefinition lhs, ReportSettingDefinition rhs)
            {
                // Null entries sort after all non-null ones. Equal SortOrder values compare as 0,
                // and List.Sort does not keep their original order.
                if (lhs == null && rhs == null)
                    return 0;
                if (lhs == null)
                    return 1;
                if (rhs == null)
                    return -1;

                return lhs.SortOrder.CompareTo(rhs.SortOrder);
            }

            #endregion // IComparer Members
        }
    }
}
