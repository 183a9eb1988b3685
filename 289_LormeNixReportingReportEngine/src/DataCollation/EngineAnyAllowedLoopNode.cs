using System;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
	/// <summary>
	/// The implementation of <see cref="EngineAnyAllowedLoopNode"/> is effectively the same as that of <see cref="EngineContextLoopNode"/>.
	/// </summary>
	public class EngineAnyAllowedLoopNode : EngineContextLoopNode, IAnyAllowedLoopNode<EngineCollationFlowNode, EngineNodeModifier>
	{
		/// <summary>
		/// This element name has to match the case in EngineCollationFlowNode.Deserialise, or saved
		/// nodes will not load back as this type.
		/// </summary>
		public override string RootElementName
		{
			get { return "AnyAllowedLoopNode"; }
		}

		public EngineAnyAllowedLoopNode() : this(String.Empty) { }
		public EngineAnyAllowedLoopNode(string name) : base(name) { }
		public EngineAnyAllowedLoopNode(XmlNode node) : base(node) { }

		/// <summary>
		/// Adds nothing to the loop node's content, so the XML differs from a context loop node
		/// only in its element name.
		/// </summary>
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
