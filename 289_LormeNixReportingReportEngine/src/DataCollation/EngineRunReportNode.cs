/*
 * A leaf collation flow node that runs an output report identified by a Guid. It also holds a
 * delivery target, a required secondary data context type and a traversal path to that secondary
 * context. Its XML content adds only the context type and report id to what EngineContextBasedNode
 * writes; the delivery target and the path are instead copied by Clone and RuntimeClone. Equals
 * covers report id, delivery target and context type, while CompareContentForDefaultFlow and
 * ProducesSameOutput ignore the delivery target.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Schemes;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    [Serializable]
    public class EngineRunReportNode : EngineContextBasedNode, IRunReportNode<EngineCollationFlowNode, EngineNodeModifier>
    {
        private Guid _outputReportId;
        private PackagedDeliveryTarget _deliveryTarget;
        private DataContextType _requiredSecondaryContextType;
        private DataTraversalPath _pathToSecondary;

        /// <summary>
        /// Always false, so this node has no children.
        /// </summary>
        public override bool CanHaveChildren
        {
            get { return false; }
        }

        public DataContextType RequiredSecondaryContextType
        {
            get { return _requiredSecondaryContextType; }
            set
            {
                if (_requiredSecondaryContextType != value)
                {
                    _requiredSecondaryContextType = value;
                    OnPropertyChanged("RequiredSecondaryContextType");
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
                    OnPropertyChanged("OutputReportId");
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one raises PropertyChanged on every assignment, even when
        /// the value is the same.
        /// </summary>
        public PackagedDeliveryTarget DeliveryTarget
        {
            get { return _deliveryTarget; }
            set
            {
                _deliveryTarget = value;
                OnPropertyChanged("DeliveryTarget");
            }
        }

        public override string RootElementName
        {
            get { return "RunReportNode"; }
        }

        /// <summary>
        /// Uses the delivery target's comment as the description, or an empty string when there is
        /// no target.
        /// </summary>
        public override string Description
        {
            get
            {
                if (DeliveryTarget != null)
                {
                    return DeliveryTarget.Comment;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string UiName
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Setting this raises no PropertyChanged.
        /// </summary>
        public DataTraversalPath PathToSecondary
        {
            get { return _pathToSecondary; }
            set { _pathToSecondary = value; }
        }

        /// <summary>
        /// The setter casts to PackagedDeliveryTarget, so any other IDeliveryDefinition throws
        /// InvalidCastException, while null passes through.
        /// </summary>
        IDeliveryDefinition IRunReportNode<EngineCollationFlowNode, EngineNodeModifier>.DeliveryTarget
        {
            get { return _deliveryTarget; }
            set { DeliveryTarget = (PackagedDeliveryTarget)value; }
        }

        /// <summary>
        /// Chains with an empty name, an empty report id and no delivery target.
        /// </summary>
        public EngineRunReportNode()
            : this(String.Empty, Guid.Empty, null)
        {
        }

        public EngineRunReportNode(string name, Guid outputReportId, PackagedDeliveryTarget deliveryTarget)
            : base(name)
        {
            _outputReportId = outputReportId;
            _deliveryTarget = deliveryTarget;
            // Error is the starting context type and also the default given to XmlHelper.Serialise
            // in WriteContent.
            _requiredSecondaryContextType = DataContext.DataContextType.Error;
        }

        public EngineRunReportNode(XmlNode node)
            : base(node)
        {
        }

        /// <summary>
        /// Replaces the clone's path with the result of PathToSecondary.Clone; when the path is
        /// null the clone keeps whatever the base set.
        /// </summary>
        public override IContextBasedNode<EngineCollationFlowNode, EngineNodeModifier> RuntimeClone()
        {
            var cloned = base.RuntimeClone() as EngineRunReportNode;

            if (PathToSecondary != null)
            {
                cloned.PathToSecondary = PathToSecondary.Clone() as DataTraversalPath;
            }

            return cloned;
        }



        /// <summary>
        /// Compares the base content plus report id and required context type; the delivery target
        /// is not part of this check.
        /// </summary>
        internal override bool CompareContentForDefaultFlow(EngineCollationFlowNode rhs)
        {
            var runReportRhs = rhs as EngineRunReportNode;

            return base.CompareContentForDefaultFlow(runReportRhs)
                && _outputReportId == runReportRhs._outputReportId
                && _requiredSecondaryContextType == runReportRhs._requiredSecondaryContextType;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                var rhs = obj as EngineRunReportNode;

                // The static object.Equals handles a null delivery target on either side.
                return rhs != null && _outputReportId == rhs._outputReportId
                    && Equals(_deliveryTarget, rhs._deliveryTarget)
                    && _requiredSecondaryContextType == rhs._requiredSecondaryContextType;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ _outputReportId.GetHashCode()
                ^ (_deliveryTarget == null ? 0 : _deliveryTarget.GetHashCode())
                ^ _requiredSecondaryContextType.GetHashCode();
        }

        /// <summary>
        /// The delivery target is replaced by its own Clone result, and a null target stays null
        /// through the ?. operator.
        /// </summary>
        public override object Clone()
        {
            var clone = (EngineRunReportNode)base.Clone();

            clone._deliveryTarget = _deliveryTarget?.Clone() as PackagedDeliveryTarget;

            return clone;
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // Writes the context type with Error as default, then the report id as a Guid element.
            XmlHelper.Serialise(writer, "RequiredSecondaryContextType", _requiredSecondaryContextType, DataContext.DataContextType.Error);
            XmlHelper.WriteGuidElement(writer, "OutputReportId", _outputReportId);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case "RequiredSecondaryContextType":
                    // Enum.TryParse reads the context type by name into the field.
                    XmlHelper.Deserialise(node, "RequiredSecondaryContextType", Enum.TryParse<DataContextType>, ref _requiredSecondaryContextType);
                    break;

                case "OutputReportId":
                    XmlHelper.Deserialise(node, "OutputReportId", Guid.TryParse, ref _outputReportId);
                    break;

                default:
                    return base.TryParseElement(node);
            }

            return true;
        }

        /// <summary>
        /// Only report id and context type are compared before the base check, so nodes differing
        /// just in delivery target produce the same output.
        /// </summary>
        public override bool ProducesSameOutput(EngineCollationFlowNode node)
        {
            var runReportNode = node as EngineRunReportNode;

            return runReportNode != null && _outputReportId == runReportNode._outputReportId
                && _requiredSecondaryContextType == runReportNode._requiredSecondaryContextType
                && base.ProducesSameOutput(node);
        }
    }
}
