/*
 * Describes one report setting as packaged: its name, which is also its Id, display text, value
 * type, default and current values, select-from values, controlling-setting flags and data
 * provider link. It converts itself in two ways. MakeReportSettingDefinition builds a
 * ReportSettingDefinition object, and CreateReportSettingDefinitionRDL writes a
 * ReportSettingDefinition XML element. In the XML, empty strings and values equal to their
 * defaults are left out. The private Serialize overloads and SerializeAttribute apply that
 * omission rule, one per value kind.
 */
using System;
using System.Text;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
    public partial class PackagedSettingDefinition : IReportDefinitionSettingDefinition
    {
        /// <summary>
        /// Fixed by the constructor with no setter. Both Id and Name return it.
        /// </summary>
        private string _name;
        private Guid? _sharedDefinitionId;
        private string _displayName;
        private string _description;
        private string _category;
        private SettingValueType _valueType;
        private string _defaultValue;
        private UnitsSet _nativeUnits;
        /// <summary>
        /// Neither NativeUnits nor this id is written by either conversion method.
        /// </summary>
        private Guid _nativeUnitsId;
        private SettingSelectFromValuesDictionary _selectFromValues;
        private string _standardSelectFromValuesName;
        private string _embeddedSelectFromValuesName;
        private int _sequence;
        private string _controllingSettingId;
        private bool _controllingSettingSetActiveState;
        private bool _hideIfControllingSettingIsActive;
        private bool _disableIfControllingSettingIsActive;
        private bool _useDefaultIfHidden;
        private int _indentLevel;
        private Guid _dataProviderSettingId;
        /// <summary>
        /// Only DataProviderSettingId and the configuration string reach the outputs; this object
        /// is not passed on by either conversion.
        /// </summary>
        private IDataProviderReportSetting _dataProviderSetting;
        private string _dataProviderSettingConfiguration;
        private bool _isMultivalue;

        /// <summary>
        /// Held for the UI and filled from defaults or from a job. Neither conversion method
        /// outputs it.
        /// </summary>
        private string _currentValue;

        public PackagedSettingDefinition(string name)
        {
            _name = name;
        }

        /// <summary>
        /// There is no separate id field; the setting is identified by its name.
        /// </summary>
        public string Id
        {
            get { return _name; }
        }

        public string Name
        {
            get { return _name; }
        }

        public Guid? SharedDefinitionId
        {
            get { return _sharedDefinitionId; }
            set { _sharedDefinitionId = value; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public SettingValueType DataType
        {
            get { return _valueType; }
            set { _valueType = value; }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public UnitsSet NativeUnits
        {
            get { return _nativeUnits; }
            set { _nativeUnits = value; }
        }

        public Guid NativeUnitsId
        {
            get => _nativeUnitsId;
            set => _nativeUnitsId = value;
        }

        public SettingSelectFromValuesDictionary SelectFromValues
        {
            get
            {
                // Created on first read, so this getter never returns null, even after null was
                // assigned. The field itself can stay null, which the XML writer checks directly.
                if (_selectFromValues == null) _selectFromValues = new SettingSelectFromValuesDictionary();
                return _selectFromValues;
            }
            set { _selectFromValues = value; }
        }

        public string StandardSelectFromValuesName
        {
            get { return _standardSelectFromValuesName; }
            set { _standardSelectFromValuesName = value; }
        }

        public string EmbeddedSelectFromValuesName
        {
            get { return _embeddedSelectFromValuesName; }
            set { _embeddedSelectFromValuesName = value; }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        public string ControllingSettingId
        {
            get { return _controllingSettingId; }
            set { _controllingSettingId = value; }
        }

        public bool ControllingSettingSetActiveState
        {
            get { return _controllingSettingSetActiveState; }
            set { _controllingSettingSetActiveState = value; }
        }

        public bool HideIfControllingSettingIsActive
        {
            get { return _hideIfControllingSettingIsActive; }
            set { _hideIfControllingSettingIsActive = value; }
        }

        public bool DisableIfControllingSettingIsActive
        {
            get { return _disableIfControllingSettingIsActive; }
            set { _disableIfControllingSettingIsActive = value; }
        }

        public bool UseDefaultIfHidden
        {
            get { return _useDefaultIfHidden; }
            set { _useDefaultIfHidden = value; }
        }

        public int IndentLevel
        {
            get { return _indentLevel; }
            set { _indentLevel = value; }
        }

        public IDataProviderReportSetting DataProviderSetting
        {
            get { return _dataProviderSetting; }
            set { _dataProviderSetting = value; }
        }

        public Guid DataProviderSettingId
        {
            get { return _dataProviderSettingId; }
            set { _dataProviderSettingId = value; }
        }

        public string DataProviderSettingConfiguration
        {
            get { return _dataProviderSettingConfiguration; }
            set { _dataProviderSettingConfiguration = value; }
        }

        public bool IsMultivalue
        {
            get { return _isMultivalue; }
            set { _isMultivalue = value; }
        }

        public string CurrentValue
        {
            get { return _currentValue; }
            set { _currentValue = value; }
        }

        internal ReportSettingDefinition MakeReportSettingDefinition()
        {
            // SharedDefinitionId.Value throws InvalidOperationException when no shared id is set,
            // so this suits only shared settings. The Use flags are derived from whether each name
            // is non-empty. Reading SelectFromValues here creates and stores an empty dictionary
            // if none existed. Description is not carried over.
            var definition = new ReportSettingDefinition(SharedDefinitionId.Value, Name, "<ReportSettingDefinition />")
            {
                Group = Category,
                Name = Name,
                DisplayName = DisplayName,
                ValueType = DataType,
                DefaultValue = DefaultValue,
                SortOrder = Sequence,
                SelectFromValues = SelectFromValues,
                ControllingSettingName = ControllingSettingId,
                HideIfControllingSettingIsSet = HideIfControllingSettingIsActive,
                DisableIfControllingSettingIsSet = DisableIfControllingSettingIsActive,
                ControllingSettingSetState = ControllingSettingSetActiveState,
                UseStandardSelectFromValues = !string.IsNullOrEmpty(StandardSelectFromValuesName),
                StandardSelectFromValuesName = StandardSelectFromValuesName,
                UseEmbeddedSelectFromValues = !string.IsNullOrEmpty(EmbeddedSelectFromValuesName),
                EmbeddedSelectFromValuesName = EmbeddedSelectFromValuesName,
                UseDefaultIfHidden = UseDefaultIfHidden,
                IndentLevel = IndentLevel,
                DataProviderSettingId = DataProviderSettingId,
                DataProviderSettingConfiguration = DataProviderSettingConfiguration,
                IsMultivalue = IsMultivalue
            };

            return definition;
        }

        internal string CreateReportSettingDefinitionRDL()
        {
            // The string is read only after the using block, because disposing the writer flushes
            // its pending output into sb.
            var sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteStartElement("ReportSettingDefinition");

                // Group and Name are written even when empty, unlike DisplayName and Description
                // below, which are left out when null or empty.
                writer.WriteAttributeString("Group", _category);
                writer.WriteAttributeString("Name", _name);
                SerializeAttribute(writer, "DisplayName", _displayName);
                SerializeAttribute(writer, "Description", _description);
                // String is treated as the default and omitted. Any other value is written by its
                // enum name.
                if (_valueType != SettingValueType.String)
                    writer.WriteAttributeString("ValueType", _valueType.ToString());

                // SortOrder appears only for settings with a shared id. For example, a shared id
                // with sequence 3 gives SortOrder="3", and sequence 0 is still written.
                if (_sharedDefinitionId.HasValue)
                    writer.WriteAttributeString("SortOrder", _sequence.ToString());

                // This is the last attribute. Everything after it writes child elements, and
                // XmlWriter throws if an attribute is written once element content has started, so
                // new attributes belong above this point.
                SerializeAttribute(writer, "DefaultValue", _defaultValue);

                // the DataProviderSetting and DataProviderSettingConfiguration come and go.
                // When serialising, you need to write them as RDL elements within the parent
                // ReportSettingDefinition element.
                if (_dataProviderSettingId != Guid.Empty)
                {
                    // The configuration is written only alongside a non-empty id, and only when it
                    // is itself non-empty.
                    writer.WriteElementString("DataProviderSettingId", _dataProviderSettingId.ToString());
                    Serialize(writer, "DataProviderSettingConfiguration", _dataProviderSettingConfiguration);
                }

                // Write the indicator values
                Serialize(writer, "ControllingSettingName", _controllingSettingId);
                // These three flags default to false, so an element appears only when a flag is
                // true.
                Serialize(writer, "HideIfControllingSettingIsSet", _hideIfControllingSettingIsActive, false);
                Serialize(writer, "DisableIfControllingSettingIsSet", _disableIfControllingSettingIsActive, false);
                Serialize(writer, "ControllingSettingSetState", _controllingSettingSetActiveState, false);

                if (!string.IsNullOrEmpty(_standardSelectFromValuesName))
                {
                    // The flag and the name are written as a pair, only when a name exists.
                    // Standard and embedded pairs can both appear.
                    writer.WriteElementString("UseStandardSelectFromValues", "true");
                    writer.WriteElementString("StandardSelectFromValuesName", _standardSelectFromValuesName);
                }

                if (!string.IsNullOrEmpty(_embeddedSelectFromValuesName))
                {
                    writer.WriteElementString("UseEmbeddedSelectFromValues", "true");
                    writer.WriteElementString("EmbeddedSelectFromValuesName", _embeddedSelectFromValuesName);
                }

                Serialize(writer, "UseDefaultIfHidden", _useDefaultIfHidden, false);
                // IndentLevel 0 is omitted. IndentLevel 2 gives <IndentLevel>2</IndentLevel>.
                Serialize(writer, "IndentLevel", _indentLevel, 0);
                Serialize(writer, "IsMultivalue", _isMultivalue, false);

                // The wrapper element is opened lazily, so SelectFromValues appears only if at
                // least one pair passes the check. The field is read directly so that no
                // dictionary gets created here.
                bool started = false;
                if (_selectFromValues != null)
                {
                    foreach (var item in _selectFromValues)
                    {
                        // Only serialize this select from value if it's valid...
                        if (string.IsNullOrEmpty(item.Key) || string.IsNullOrEmpty(item.Value))
                            continue;

                        if (!started)
                        {
                            writer.WriteStartElement("SelectFromValues");
                            started = true;
                        }

                        writer.WriteStartElement("SelectFromValue");
                        // The dictionary key becomes the label and its value becomes the value
                        // attribute.
                        writer.WriteAttributeString("Label", item.Key);
                        writer.WriteAttributeString("Value", item.Value);
                        writer.WriteEndElement();
                    }
                }

                // Closes SelectFromValues only if it was opened. The next end element closes
                // ReportSettingDefinition.
                if (started)
                    writer.WriteEndElement();

                writer.WriteEndElement();
            }
            return sb.ToString();
        }

        #region Internal Helper Functions

        // Write a string of XML from a given string (if it is not empty).
        private void Serialize(XmlWriter writer, string localName, string textValue)
        {
            // A null or empty string writes nothing, so no empty elements appear.
            if (!string.IsNullOrEmpty(textValue))
                writer.WriteElementString(localName, textValue);
        }

        // Write a string of XML from a given boolean (if it is not a default value).
        private void Serialize(XmlWriter writer, string localName, bool value, bool defaultValue)
        {
            // For example, value true with default false writes <Name>true</Name>, while false
            // writes nothing.
            if (value != defaultValue)
            {
                var textValue = value ? "true" : "false";
                writer.WriteElementString(localName, textValue);
            }
        }

        // Write a string of XML from a given integer (if it is not a default value).
        void Serialize(XmlWriter writer, string localName, int value, int defaultValue)
        {
            if (value != defaultValue)
                writer.WriteElementString(localName, value.ToString());
        }

        // Write an attribute from a given string (if it is not empty).
        static void SerializeAttribute(XmlWriter writer, string localName, string value)
        {
            // Used only for attributes, so it must be called before any child element is written.
            if (!string.IsNullOrEmpty(value))
                writer.WriteAttributeString(localName, value);
        }
        #endregion
    }
}
