/*
 * Adds no state to the base collation flow node; it only names its XML element CollationGroupNode,
 * which EngineCollationFlowNode.Deserialise maps back to this type, and its overrides pass
 * straight to the base.
 */
using System;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
	public class EngineCollationGroupNode : EngineCollationFlowNode, ICollationGroupNode<EngineCollationFlowNode, EngineNodeModifier>
	{
		public EngineCollationGroupNode() : this(String.Empty) { }
		public EngineCollationGroupNode(string name) : base(name) { }
		public EngineCollationGroupNode(XmlNode node) : base(node) { }

		public override string RootElementName
		{
			get { return "CollationGroupNode"; }
		}

		protected override void WriteContent(System.Xml.XmlWriter writer)
		{
			base.WriteContent(writer);
		}

		protected override bool TryParseElement(System.Xml.XmlNode node)
		{
			return base.TryParseElement(node);
		}
	}
}
