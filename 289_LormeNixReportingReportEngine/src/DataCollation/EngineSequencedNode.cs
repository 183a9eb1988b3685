/*
 * A collation flow node stored as a SequencedNode element that adds no state of its own. Its
 * WriteContent and TryParseElement overrides only delegate to EngineCollationFlowNode.
 */
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineSequencedNode : EngineCollationFlowNode, ISequencedNode<EngineCollationFlowNode, EngineNodeModifier>
    {
        public override string RootElementName
        {
            get { return "SequencedNode"; }
        }

        public EngineSequencedNode()
        {
        }

        public EngineSequencedNode(XmlNode node)
            : base(node)
        {
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            return base.TryParseElement(node);
        }
    }
}
