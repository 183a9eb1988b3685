/*
 * Flow node that carries a FallThroughType alongside the base node data, writes it as a
 * FallThroughType element, reads it back by enum name, and includes it in equality and output
 * comparison.
 */
using System;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineFallThroughNode : EngineCollationFlowNode, IFallThroughNode<EngineCollationFlowNode, EngineNodeModifier>
    {
        FallThroughType _fallThroughType;

        /// <summary>
        /// Read-only, so the value is fixed by the constructor or by parsing a FallThroughType
        /// element.
        /// </summary>
        public FallThroughType FallThroughType { get { return _fallThroughType; } }

        public override string RootElementName { get { return "FallThroughNode"; } }

        #region Construction

        public EngineFallThroughNode()
            : this(string.Empty, FallThroughType.Choice)
        { }

        public EngineFallThroughNode(string name)
            : this(name, FallThroughType.Choice)
        { }

        public EngineFallThroughNode(string name, FallThroughType fallThroughType)
            : base(name)
        {
            _fallThroughType = fallThroughType;
        }

        /// <summary>
        /// Does not assign _fallThroughType itself, so the field keeps the enum's default value
        /// unless a FallThroughType element is parsed; the other constructors use Choice.
        /// </summary>
        public EngineFallThroughNode(XmlNode node)
            : base(node)
        { }
        #endregion Construction

        #region Equality override

        public override bool Equals(object obj)
        {
            EngineFallThroughNode node = obj as EngineFallThroughNode;
            return node != null && base.Equals(node) && _fallThroughType == node._fallThroughType;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ _fallThroughType.GetHashCode();
        }
        #endregion Equality override

        #region Serialisation Members
        /// <summary>
        /// Serialises the EngineFallThroughNode element to XML
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // Always written, using the enum name from ToString, which Enum.TryParse in
            // TryParseElement reads back.
            writer.WriteElementString("FallThroughType", _fallThroughType.ToString());
        }

        /// <summary>
        /// Reads/parses an EngineFallThroughNode element from XML
        /// </summary>
        /// <param name="node"></param>
        protected override bool TryParseElement(XmlNode node)
        {
            if (node.Name == "FallThroughType")
            {
                XmlHelper.Deserialise(node, "FallThroughType", Enum.TryParse<FallThroughType>, ref _fallThroughType);
            }
            else
            {
                return base.TryParseElement(node);
            }

            return true;
        }

        public override bool ProducesSameOutput(EngineCollationFlowNode node)
        {
            EngineFallThroughNode fallThroughNode = node as EngineFallThroughNode;
            // Compares the fall-through type before the base output check, covering the same field
            // that Equals uses.
            return fallThroughNode != null && _fallThroughType == fallThroughNode._fallThroughType && base.ProducesSameOutput(node);
        }

        #endregion Serialisation Members
    }
}
