/*
 * A leaf collation flow node that names a command by Guid and by name, with an interactive flag
 * and a configured string value. It adds these four fields to the EngineContextBasedNode base in
 * XML writing and parsing, equality, hashing and flow comparison, calling the base first in each.
 * The comparisons differ in scope: Equals and CompareContentForDefaultFlow check all four fields,
 * while ProducesSameOutput looks only at the configured value and command id. So a rename or a
 * changed interactive flag does not count as different output.
 */
using System;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineProcessingCommandNode : EngineContextBasedNode, IProcessingCommandNode<EngineCollationFlowNode, EngineNodeModifier>
    {
        private string _configuredValue;
        private Guid _commandId;
        private string _commandName;
        private bool _interactiveCommand;

        /// <summary>
        /// Always false, so this node is a leaf.
        /// </summary>
        public override bool CanHaveChildren
        {
            get { return false; }
        }

        /// <summary>
        /// CommandId, InteractiveCommand and ConfiguredValue set their fields without raising
        /// PropertyChanged; only CommandName notifies.
        /// </summary>
        public Guid CommandId
        {
            get { return _commandId; }
            set { _commandId = value; }
        }

        public string CommandName
        {
            get { return _commandName; }
            set
            {
                if (_commandName != value)
                {
                    _commandName = value;
                    OnPropertyChanged("CommandName");
                }
            }
        }

        public bool InteractiveCommand
        {
            get { return _interactiveCommand; }
            set { _interactiveCommand = value; }
        }

        public string ConfiguredValue
        {
            get { return _configuredValue; }
            set { _configuredValue = value; }
        }

        public override string RootElementName
        {
            get { return "ProcessingCommandNode"; }
        }

        /// <summary>
        /// Chains to the name constructor with an empty name.
        /// </summary>
        public EngineProcessingCommandNode()
            : this(String.Empty)
        {
        }

        public EngineProcessingCommandNode(string name)
            : base(name)
        {
        }

        /// <summary>
        /// No defaults are assigned here, so fields not set from the node stay at an empty Guid,
        /// null strings and false.
        /// </summary>
        public EngineProcessingCommandNode(XmlNode node)
            : base(node)
        {
        }

        /// <summary>
        /// Checks the base content and then every command field, including the name and the
        /// interactive flag.
        /// </summary>
        internal override bool CompareContentForDefaultFlow(EngineCollationFlowNode rhs)
        {
            var cmdRhs = rhs as EngineProcessingCommandNode;

            return base.CompareContentForDefaultFlow(cmdRhs)
                && _commandId == cmdRhs._commandId
                && _commandName == cmdRhs._commandName
                && _configuredValue == cmdRhs._configuredValue
                && _interactiveCommand == cmdRhs._interactiveCommand;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                var rhs = obj as EngineProcessingCommandNode;

                return rhs != null && _configuredValue == rhs._configuredValue
                    && _commandId == rhs._commandId && _commandName == rhs._commandName
                    && _interactiveCommand == rhs._interactiveCommand;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Null strings contribute 0, so a missing name or value still hashes.
            return base.GetHashCode()
                ^ (_configuredValue == null ? 0 : _configuredValue.GetHashCode())
                ^ _commandId.GetHashCode()
                ^ (_commandName == null ? 0 : _commandName.GetHashCode())
                ^ _interactiveCommand.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            XmlHelper.WriteGuidElement(writer, "CommandId", _commandId);
            XmlHelper.WritePopulatedStringElement(writer, "CommandName", _commandName);
            XmlHelper.Serialise(writer, "InteractiveCommand", _interactiveCommand, false);
            // ConfiguredValue is written with a null default and InteractiveCommand with false.
            XmlHelper.Serialise(writer, "ConfiguredValue", _configuredValue, null);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            // Each known element fills its field; any other name goes to the base, whose return
            // value is passed back.
            switch (node.Name)
            {
                case "CommandId":
                    XmlHelper.Deserialise(node, "CommandId", Guid.TryParse, ref _commandId);
                    break;

                case "CommandName":
                    XmlHelper.Deserialise(node, "CommandName", ref _commandName);
                    break;

                case "InteractiveCommand":
                    XmlHelper.Deserialise(node, "InteractiveCommand", Boolean.TryParse, ref _interactiveCommand);
                    break;

                case "ConfiguredValue":
                    XmlHelper.Deserialise(node, "ConfiguredValue", XmlHelper.TryParseString, ref _configuredValue);
                    break;

                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        /// <summary>
        /// Name and interactive flag are left out, so two nodes running the same command with the
        /// same value count as the same output even if they are named differently.
        /// </summary>
        public override bool ProducesSameOutput(EngineCollationFlowNode node)
        {
            var processingCommandNode = node as EngineProcessingCommandNode;

            return processingCommandNode != null && _configuredValue == processingCommandNode._configuredValue
                && _commandId == processingCommandNode._commandId && base.ProducesSameOutput(node);
        }
    }
}
