/*
 * A leaf step in a collation flow that runs one output report, named by OutputReportId, with an
 * optional delivery definition and a required secondary data-context type. Only the context type
 * and the report id are added to the base XML. The delivery target is held in memory and compared
 * by Equals. The secondary path and the UI name are also skipped by binary serialisation.
 * RuntimeClone gives a clone its own copy of the path. Equals includes the delivery target, while
 * CompareContentForDefaultFlow and ProducesSameOutput look only at the report id and context type
 * plus the base class.
 */
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class RunReportNode : ContextBasedNode
    {
        public const string RunReportNodeRootElementName = "RunReportNode";
        private const string _requiredSecondaryContextElementName = "RequiredSecondaryContextType";
        private const string _outputReportIdElementName = "OutputReportId";

        private Guid _outputReportId;
        private DeliveryDefinition _deliveryTarget;
        private DataContextType _requiredSecondaryContextType;

        /// <summary>
        /// NonSerialized fields are skipped by binary serialisation, so after deserialising that
        /// way both hold null.
        /// </summary>
        [NonSerialized]
        private DataTraversalPath _pathToSecondary;
        [NonSerialized]
        private string _uiName;

        /// <summary>
        /// Always false, making this node a leaf in the flow.
        /// </summary>
        public override Boolean CanHaveChildren { get { return false; } }

        public DataContextType RequiredSecondaryContextType
        {
            get { return _requiredSecondaryContextType; }
            set
            {
                // Compares first, so assigning the current value raises no notification;
                // DeliveryTarget below raises one on every assignment.
                if (_requiredSecondaryContextType != value)
                {
                    _requiredSecondaryContextType = value;
                    OnPropertyChanged(_requiredSecondaryContextElementName);
                }
            }
        }

        public Guid OutputReportId
        {
            get { return _outputReportId; }
            set
            {
                if (_outputReportId != value)
                {
                    _outputReportId = value;
                    OnPropertyChanged(_outputReportIdElementName);
                }
            }
        }

        public DeliveryDefinition DeliveryTarget
        {
            get { return _deliveryTarget; }
            set
            {
                _deliveryTarget = value;
                OnPropertyChanged("DeliveryTarget");
            }
        }

        public override String RootElementName { get { return RunReportNodeRootElementName; } }

        public override string Description
        {
            get
            {
                // The description is the delivery target's Comment, or empty when there is no
                // delivery target.
                if (DeliveryTarget != null)
                    return DeliveryTarget.Comment;

                return String.Empty;
            }
        }

        /// <summary>
        /// The getter defers to LocalizableEntityHelper with the stored value and the base Name;
        /// the setter stores the raw value only.
        /// </summary>
        public string UiName { get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, Name); } set { _uiName = value; } }

        public DataTraversalPath PathToSecondary { get { return _pathToSecondary; } set { _pathToSecondary = value; } }

        /// <summary>
        /// Chains with an empty name, no image, an empty report id and no delivery target, so the
        /// context type starts as Error.
        /// </summary>
        public RunReportNode()
            : this(String.Empty, (SharedImage)null, Guid.Empty, (DeliveryDefinition)null)
        {
        }

        public RunReportNode(String name, Guid outputReportId, DeliveryDefinition deliveryTarget)
            : this(name, null, outputReportId, deliveryTarget) { }

        public RunReportNode(String name, SharedImage image, Guid outputReportId, DeliveryDefinition deliveryTarget)
            : base(name, image)
        {
            _outputReportId = outputReportId;
            _deliveryTarget = deliveryTarget;
            // Error is the starting context type and is also the default argument that
            // WriteContent passes for this field.
            _requiredSecondaryContextType = DataContextType.Error;
        }

        /// <summary>
        /// Does not chain to the constructors above, so the context type holds whatever the XML
        /// sets, or the enum's zero value when the element is absent, and _deliveryTarget stays
        /// null.
        /// </summary>
        public RunReportNode(XmlNode node)
            : base(node)
        {
        }

        public override ContextBasedNode RuntimeClone()
        {
            // When a path exists, the clone gets its own copy from DataTraversalPath.Clone, so
            // changing one path does not change the other.
            RunReportNode clone = base.RuntimeClone() as RunReportNode;
            if (PathToSecondary != null)
            {
                clone.PathToSecondary = PathToSecondary.Clone() as DataTraversalPath;
            }
            return clone;
        }

        internal override bool CompareContentForDefaultFlow(CollationFlowNode rhs)
        {
            RunReportNode rhsRunReportNode = rhs as RunReportNode;

            // Compares the base content first, then only the report id and context type;
            // DeliveryTarget is left out here.
            return base.CompareContentForDefaultFlow(rhsRunReportNode) &&
                (this._outputReportId == rhsRunReportNode._outputReportId && this._requiredSecondaryContextType == rhsRunReportNode._requiredSecondaryContextType);
        }

        public override bool Equals(object obj)
        {
            // Check for null or different types vs. this.
            if (base.Equals(obj)) // this collates for the null types test
            {
                RunReportNode rrn = obj as RunReportNode;

                // The static object.Equals treats two null delivery targets as equal and otherwise
                // calls the target's Equals.
                return
                    rrn != null &&
                    _outputReportId == rrn.OutputReportId &&
                    object.Equals(_deliveryTarget, rrn._deliveryTarget) &&
                    _requiredSecondaryContextType == rrn._requiredSecondaryContextType;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // A null delivery target adds 0, which matches Equals treating two nulls as equal.
            return
                base.GetHashCode() ^ _outputReportId.GetHashCode() ^
                (_deliveryTarget == null ? 0 : _deliveryTarget.GetHashCode()) ^ _requiredSecondaryContextType.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // The context type is written with Error as the default argument, and OutputReportId
            // follows as a Guid element.
            XmlHelper.Serialise
                (
                    writer,
                    _requiredSecondaryContextElementName,
                    _requiredSecondaryContextType,
                    DataContextType.Error
                );

            XmlHelper.WriteGuidElement(writer, _outputReportIdElementName, _outputReportId);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case _requiredSecondaryContextElementName:
                    {
                        // The context type is parsed by enum name straight into the field,
                        // bypassing the setter and its notification.
                        XmlHelper.Deserialise(node, _requiredSecondaryContextElementName, Enum.TryParse<DataContextType>, ref _requiredSecondaryContextType);
                        break;
                    }
                case _outputReportIdElementName:
                    {
                        XmlHelper.Deserialise(node, _outputReportIdElementName, Guid.TryParse, ref _outputReportId);
                        break;
                    }
                default:
                    {
                        return base.TryParseElement(node);
                    }
            }
            return true;
        }

        public override bool ProducesSameOutput(CollationFlowNode node)
        {
            RunReportNode rhs = node as RunReportNode;

            // Checks the type before the base call and, like CompareContentForDefaultFlow, ignores
            // DeliveryTarget.
            return rhs != null
                && OutputReportId == rhs.OutputReportId
                && RequiredSecondaryContextType == rhs.RequiredSecondaryContextType
                && base.ProducesSameOutput(node);
        }
    }
}
