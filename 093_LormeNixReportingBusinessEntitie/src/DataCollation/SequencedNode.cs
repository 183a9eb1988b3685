/*
 * A collation flow node with no state of its own: its root element is "SequencedNode", and writing
 * and parsing go straight to the base class.
 */
using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable, PersistentlySerializable]
    public class SequencedNode : CollationFlowNode
    {
        public const string SequencedNodeRootElementName = "SequencedNode";

        public override string RootElementName
        {
            get { return SequencedNodeRootElementName; }
        }

        public SequencedNode()
        {
        }

        public SequencedNode(XmlNode node)
            : base(node)
        {
        }

        /// <summary>
        /// A pass-through override; all content written comes from CollationFlowNode.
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
