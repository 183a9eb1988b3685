/*
 * Carries what is needed to run a processing command: the command id, a context-manager connection
 * string and a configured value. It also holds a runtime input value and serialised setting values
 * that can be set after construction. It is built either from the first three values and the
 * current data selection, or from XML. In the XML case DeserialiseContent fills fields through
 * TryParseElement, and the constructor then checks that a command id and a connection string were
 * present. WriteContent writes the base content followed by all five values, as elements whose
 * names TryParseElement matches.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Collections.ObjectModel;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Resources;
using System.Xml;
using LormeNix.Reporting.ReportEngine.DataCollation;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class ProcessingCommandInstruction : BaseInstruction
    {
        public const string ProcessingCommandInstructionRootElementName = "ProcessingCommandInstruction";
        private const string _commandIdElementName = "CommandId";
        private const string _connectionStringElementName = "ContextManagerConnectionString";
        private const string _configuredValueElementName = "ConfiguredValue";
        private const string _runtimeInputValueElementName = "RuntimeInputValue";
        private const string _settingsValuesElementName = "SettingValues";

        /// <summary>
        /// Read-only once built; only the constructors and parsing set this and the next two
        /// fields.
        /// </summary>
        private Guid _commandId;
        private string _contextManagerConnectionString;
        private string _configuredValue;
        private string _runtimeInputValue;
        private string _settingValues;

        public Guid CommandId
        {
            get
            {
                return _commandId;
            }
        }

        public string ContextManagerConnectionString
        {
            get
            {
                return _contextManagerConnectionString;
            }
        }

        public string ConfiguredValue
        {
            get
            {
                return _configuredValue;
            }
        }


        /// <summary>
        /// Unlike the first three values, this and SettingValues are writable and raise no change
        /// notification.
        /// </summary>
        public string RuntimeInputValue
        {
            get
            {
                return _runtimeInputValue;
            }
            set
            {
                _runtimeInputValue = value;
            }
        }

        /// <summary>
        /// Input collection to pass down to modifying command, sent as serialized data
        /// </summary>
        public string SettingValues
        {
            get
            {
                return _settingValues;
            }
            set
            {
                _settingValues = value;
            }
        }

        public override string RootElementName
        {
            get { return ProcessingCommandInstructionRootElementName; }
        }

        public ProcessingCommandInstruction()
        {
        }

        /// <summary>
        /// The data selection goes to the base; the runtime input and setting values start null
        /// here.
        /// </summary>
        public ProcessingCommandInstruction(Guid commandId, string contextManagerConnectionString, string configuredValue, ReadOnlyCollection<DataContextPart> currentDataSelection)
            : base(currentDataSelection)
        {
            _commandId = commandId;
            _contextManagerConnectionString = contextManagerConnectionString;
            _configuredValue = configuredValue;
        }

        /// <summary>
        /// No base constructor is chained explicitly, so the base's parameterless one runs before
        /// the XML is read.
        /// </summary>
        public ProcessingCommandInstruction(XmlNode node)
        {
            // Fields must be filled before the checks below, which read them.
            this.DeserialiseContent(node);
            // A missing CommandId element leaves Guid.Empty, which is reported as an error that
            // carries the instruction id.
            if (_commandId == Guid.Empty)
            {
                XmlHelper.RaiseDeserialisationError(
                    ReportingResourceHelper.GetResourceString,
                    "JobPersistence_ProcessingCommandIdErrorFormat",
                    _id);
                // Returning here skips the connection-string check once the command id has been
                // reported.
                return;
            }
            // Null, empty and whitespace-only strings all count as missing.
            if (String.IsNullOrWhiteSpace(_contextManagerConnectionString))
            {
                XmlHelper.RaiseDeserialisationError(
                    ReportingResourceHelper.GetResourceString,
                    "JobPersistence_ProcessingCommandConnectStringErrorFormat",
                    _id);
            }
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            XmlHelper.WriteGuidElement(writer, _commandIdElementName, _commandId);
            // TryParseElement matches by element name rather than by position.
            XmlHelper.Serialise(writer, _connectionStringElementName, _contextManagerConnectionString);
            XmlHelper.Serialise(writer, _configuredValueElementName, _configuredValue);
            XmlHelper.Serialise(writer, _runtimeInputValueElementName, _runtimeInputValue);
            XmlHelper.Serialise(writer, _settingsValuesElementName, _settingValues);
            
        }

        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case _commandIdElementName:
                    XmlHelper.Deserialise(node, _commandIdElementName, Guid.TryParse, ref _commandId);
                    break;
                case _connectionStringElementName:
                    XmlHelper.Deserialise(node, _connectionStringElementName, ref _contextManagerConnectionString);
                    break;
                case _configuredValueElementName:
                    XmlHelper.Deserialise(node, _configuredValueElementName, ref _configuredValue);
                    break;
                case _runtimeInputValueElementName:
                    XmlHelper.Deserialise(node, _runtimeInputValueElementName, ref _runtimeInputValue);
                    break;
                case _settingsValuesElementName:
                    XmlHelper.Deserialise(node, _settingsValuesElementName, ref _settingValues);
                    break;
                default:
                    // Any other element, such as those written by base.WriteContent, is passed to
                    // the base class.
                    return base.TryParseElement(node);
            }
            return true;
        }
    }
}
