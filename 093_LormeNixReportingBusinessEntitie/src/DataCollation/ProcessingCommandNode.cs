/*
 * Represents a context-based collation node that names a processing command to run. It holds the
 * command id, a display name, an interactive flag and a configured value, and it cannot have child
 * nodes. Its fields travel through XML by WriteContent and TryParseElement, after the base
 * content. The comparisons differ in scope: Equals, GetHashCode and CompareContentForDefaultFlow
 * use all four fields, while ProducesSameOutput uses only the command id and configured value. So
 * nodes that differ only in name or interactive flag produce the same output.
 */
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class ProcessingCommandNode : ContextBasedNode
    {
        public const string ProcessingCommandNodeRootElementName = "ProcessingCommandNode";
        private const string _commandIdElementName = "CommandId";
        private const string _commandNameElementName = "CommandName";
        private const string _interactiveCommandElementName = "InteractiveCommand";
        private const string _configuredValueElementName = "ConfiguredValue";

        private string _configuredValue;
        private Guid _commandId;
        private string _commandName;
        private bool _interactiveCommand;

        /// <summary>
        /// Always false, so the node is a leaf.
        /// </summary>
        public override bool CanHaveChildren
        {
            get { return false; }
        }

        public Guid CommandId
        {
            // Only CommandName raises change notification; this setter and those of
            // InteractiveCommand and ConfiguredValue store the value silently.
            get { return _commandId; }
            set { _commandId = value; }
        }

        public string CommandName
        {
            get
            {
                return _commandName;
            }
            set
            {
                if (_commandName != value)
                {
                    _commandName = value;
                    // The element-name constant doubles as the property name.
                    OnPropertyChanged(_commandNameElementName);
                }
            }
        }

        public bool InteractiveCommand
        {
            get
            {
                return _interactiveCommand;
            }
            set
            {
                _interactiveCommand = value;
            }
        }

        public string ConfiguredValue
        {
            get
            {
                return _configuredValue;
            }
            set
            {
                _configuredValue = value;
            }
        }

        public override string RootElementName
        {
            get
            {
                return ProcessingCommandNodeRootElementName;
            }
        }


        /// <summary>
        /// Delegates through the two-argument constructor with an empty name and no image.
        /// </summary>
        public ProcessingCommandNode()
            : this(string.Empty, null)
        {
        }

        public ProcessingCommandNode(string name)
            : this(name, null)
        {
        }

        public ProcessingCommandNode(string name, SharedImage image)
            : base(name, image)
        {
        }

        /// <summary>
        /// The base constructor takes the node; this class's own elements are read by
        /// TryParseElement below.
        /// </summary>
        public ProcessingCommandNode(XmlNode node)
            : base(node)
        {
        }

        internal override bool CompareContentForDefaultFlow(CollationFlowNode rhs)
        {
            var rhsProcessNode = rhs as ProcessingCommandNode;
            // Adds the four command fields to the base comparison.
            return base.CompareContentForDefaultFlow(rhsProcessNode)
                && _commandId == rhsProcessNode._commandId
                && _commandName == rhsProcessNode._commandName
                && _configuredValue == rhsProcessNode._configuredValue
                && _interactiveCommand == rhsProcessNode._interactiveCommand;
        }

        public override bool Equals(object obj)
        {
            // The base comparison runs first and the type check follows, so a node of another type
            // that is equal by base rules still yields false.
            if (base.Equals(obj))
            {
                ProcessingCommandNode rhsNode = obj as ProcessingCommandNode;
                return rhsNode != null
                    && _configuredValue == rhsNode._configuredValue
                    && _commandId == rhsNode._commandId
                    && _commandName == rhsNode._commandName
                    && _interactiveCommand == rhsNode._interactiveCommand;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Null strings contribute 0, so hashing never calls GetHashCode on null.
            return base.GetHashCode()
                ^ (null == _configuredValue ? 0 : _configuredValue.GetHashCode())
                ^ _commandId.GetHashCode()
                ^ (null == _commandName ? 0 : _commandName.GetHashCode())
                ^ _interactiveCommand.GetHashCode();
        }

        /// <summary>
        /// Writes the processing command node details to the stream Writer passed
        /// </summary>
        /// <param name="writer">Output stream</param>
        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            XmlHelper.WriteGuidElement(writer, _commandIdElementName, _commandId);
            XmlHelper.WritePopulatedStringElement(writer, _commandNameElementName, _commandName);
            // The false passed with the flag matches the field's default.
            XmlHelper.Serialise(writer, _interactiveCommandElementName, _interactiveCommand, false);
            XmlHelper.Serialise(writer, _configuredValueElementName, _configuredValue);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case _commandIdElementName:
                    XmlHelper.Deserialise(node, _commandIdElementName, Guid.TryParse, ref _commandId);
                    break;
                case _commandNameElementName:
                    XmlHelper.Deserialise(node, _commandNameElementName, ref _commandName);
                    break;
                case _interactiveCommandElementName:
                    XmlHelper.Deserialise(node, _interactiveCommandElementName, Boolean.TryParse, ref _interactiveCommand);
                    break;
                case _configuredValueElementName:
                    // Reads the configured value through the generic overload with
                    // XmlHelper.TryParseString, whereas the command name uses the plain ref-string
                    // overload.
                    XmlHelper.Deserialise<string>(node, _configuredValueElementName, XmlHelper.TryParseString, ref _configuredValue);
                    break;
                default:
                    // Elements not listed here go to the base class, which reports whether it
                    // recognised them.
                    return base.TryParseElement(node);
            }

            return true;
        }

        public override bool ProducesSameOutput(CollationFlowNode node)
        {
            var ProcessingCommand = node as ProcessingCommandNode;
            // Name and interactive flag are left out, so renaming a node or toggling interactivity
            // does not change the result of this check.
            return ProcessingCommand != null
                && _configuredValue == ProcessingCommand._configuredValue
                && _commandId == ProcessingCommand._commandId
                && base.ProducesSameOutput(node);
        }
    }
}
