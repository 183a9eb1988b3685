/*
 * Leaf flow node that names an include file by Guid and holds a configured value plus a flag for
 * treating load failures as warnings. It carries these fields through XML and comparison.
 * WriteContent and TryParseElement use the same three element names, so the fields round-trip.
 * Equals, GetHashCode and ProducesSameOutput each cover all three fields on top of the base node's
 * own data.
 */
using System;
using System.Xml;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.MathHelper;
using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.DataContext.Conversion;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineIncludeFileNode : EngineCollationFlowNode, IIncludeFileNode<EngineCollationFlowNode, EngineNodeModifier>
    {
        Guid _includeFileId;
        string _configuredValue;
        bool _treatLoadFailuresAsWarnings;

        /// <summary>
        /// Basic constructor.
        /// </summary>
        public EngineIncludeFileNode()
            : this(string.Empty)
        { }

        /// <summary>
        /// Constructor specifying the name of the node.
        /// </summary>
        public EngineIncludeFileNode(string name)
            : base(name)
        { }

        /// <summary>
        /// Constructor from deserialisation.
        /// </summary>
        public EngineIncludeFileNode(XmlNode node)
            : base(node)
        { }

        /// <summary>
        /// Returning false marks this node as one that cannot take child nodes in the flow.
        /// </summary>
        public override bool CanHaveChildren
        {
            get { return false; }
        }

        /// <summary>
        /// Gets/Sets the id of the include file
        /// </summary>
        public Guid IncludeFileId
        {
            get { return _includeFileId; }
            set
            {
                // Only IncludeFileId skips the change notification when the value is unchanged;
                // the other two setters raise it on every assignment.
                if (_includeFileId != value)
                {
                    _includeFileId = value;
                    OnPropertyChanged("IncludeFileId");
                }
            }
        }

        /// <summary>
        /// Gets/Sets the configured value that determines which include file to load.
        /// </summary>
        public string ConfiguredValue
        {
            get
            { return _configuredValue; }

            // There is no equality check, so OnPropertyChanged fires even when the same string is
            // assigned again.
            set
            {
                _configuredValue = value;
                OnPropertyChanged("ConfiguredValue");
            }
        }

        /// <summary>
        /// Gets/Sets whether the processor should error and fail the job if the include file is missing.
        /// </summary>
        public bool TreatLoadFailuresAsWarnings
        {
            get
            { return _treatLoadFailuresAsWarnings; }

            set
            {
                _treatLoadFailuresAsWarnings = value;
                OnPropertyChanged("TreatLoadFailuresAsWarnings");
            }
        }

        #region Equality overrides
        public override bool Equals(object obj)
        {
            // The base comparison runs first, then the type test and the three fields; string ==
            // compares by value and treats two nulls as equal.
            if (base.Equals(obj))
            {
                EngineIncludeFileNode include = obj as EngineIncludeFileNode;
                return include != null &&
                    _includeFileId == include._includeFileId &&
                    _configuredValue == include._configuredValue &&
                    _treatLoadFailuresAsWarnings == include._treatLoadFailuresAsWarnings;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // A null configured value contributes 0, so the hash never calls GetHashCode on a null
            // string.
            return base.GetHashCode() ^
                ((_configuredValue == null) ? 0 : _configuredValue.GetHashCode()) ^
                _includeFileId.GetHashCode() ^
                _treatLoadFailuresAsWarnings.GetHashCode();
        }
        #endregion Equality overrides

        #region Serialisation Members

        public override string RootElementName { get { return "IncludeFileNode"; } }
        /// <summary>
        /// Serialises an EngineIncludeFileNode to XML.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // IncludeFileId goes through the Guid helper; the other two calls pass null and false,
            // which are the values the fields hold before anything sets them.
            XmlHelper.WriteGuidElement(writer, "IncludeFileId", _includeFileId);
            XmlHelper.Serialise(writer, "ConfiguredValue", _configuredValue, null);
            XmlHelper.Serialise(writer, "TreatLoadFailuresAsWarnings", _treatLoadFailuresAsWarnings, false);
        }

        /// <summary>
        /// Reads/parses an EngineIncludeFileNode element from XML
        /// </summary>
        /// <param name="node"></param>
        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case "IncludeFileId":
                    {
                        XmlHelper.Deserialise(node, "IncludeFileId", Guid.TryParse, ref _includeFileId);
                    }
                    break;

                case "ConfiguredValue":
                    {
                        // XmlHelper.TryParseString reads the element into _configuredValue by the
                        // same ref pattern used for the Guid and bool fields.
                        XmlHelper.Deserialise(node, "ConfiguredValue", XmlHelper.TryParseString, ref _configuredValue);
                    }
                    break;

                case "TreatLoadFailuresAsWarnings":
                    {
                        XmlHelper.Deserialise(node, "TreatLoadFailuresAsWarnings", bool.TryParse, ref _treatLoadFailuresAsWarnings);
                    }
                    break;

                default:
                    return base.TryParseElement(node);
            }

            return true;
        }
        #endregion Serialisation Members

        public override bool ProducesSameOutput(EngineCollationFlowNode node)
        {
            EngineIncludeFileNode includeFileNode = node as EngineIncludeFileNode;
            // Compares the same three fields as Equals but combines them with
            // base.ProducesSameOutput, so the two checks agree on these fields and differ only in
            // the base call.
            return includeFileNode != null && _includeFileId == includeFileNode._includeFileId &&
                _configuredValue == includeFileNode._configuredValue &&
                _treatLoadFailuresAsWarnings == includeFileNode._treatLoadFailuresAsWarnings &&
                base.ProducesSameOutput(node);
        }
    }
}
