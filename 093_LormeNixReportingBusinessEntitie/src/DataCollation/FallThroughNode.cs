/*
 * Represents a collation flow node that carries a fall-through type on top of the base node's name
 * and image, and writes and reads that type as an extra XML element. Equality, hashing and the
 * same-output check all extend the base versions with the fall-through type, so two nodes that
 * differ only in that type are never treated as the same.
 */
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [Serializable]
    public class FallThroughNode : CollationFlowNode
    {
        public const string FallThroughNodeRootElementName = "FallThroughNode";
        private const string _fallThroughTypeElementName = "FallThroughType";

        /// <summary>
        /// Only the four-argument constructor and XML parsing set this; the other constructors
        /// leave the enum's default value.
        /// </summary>
        private FallThroughType _fallThroughType;

        public FallThroughType FallThroughType
        {
            get { return _fallThroughType; }
        }

        public override string RootElementName
        {
            get
            {
                return FallThroughNodeRootElementName;
            }
        }

        #region Constructors
        public FallThroughNode() : this(string.Empty, null) { }
        public FallThroughNode(string name) : this(name, null) { }
        public FallThroughNode(string name, SharedImage image) : base(name, image) { }
        public FallThroughNode(string name, SharedImage image, FallThroughType fallThroughType) : base(name, image) { _fallThroughType = fallThroughType; }
        /// <summary>
        /// The base constructor receives the node; the FallThroughType child is handled by
        /// TryParseElement below when parsing reaches it.
        /// </summary>
        public FallThroughNode(XmlNode node) : base(node) { }
        #endregion

        public override bool Equals(object obj)
        {
            FallThroughNode rhs = obj as FallThroughNode;

            return rhs != null
                && base.Equals(rhs)
                && _fallThroughType == rhs._fallThroughType;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ _fallThroughType.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            // Written as the enum member name, which Enum.TryParse in TryParseElement reads back.
            writer.WriteElementString(_fallThroughTypeElementName, _fallThroughType.ToString());
        }

        protected override bool TryParseElement(XmlNode node)
        {
            if (node.Name == _fallThroughTypeElementName)
            {
                XmlHelper.Deserialise(node, _fallThroughTypeElementName, Enum.TryParse<FallThroughType>, ref _fallThroughType);
            }
            else
            {
                // Any other element goes to the base class, whose result reports whether it was
                // recognised.
                return base.TryParseElement(node);
            }

            return true;
        }

        public override bool ProducesSameOutput(CollationFlowNode node)
        {
            FallThroughNode fallThroughNode = node as FallThroughNode;
            return fallThroughNode != null
                && _fallThroughType == fallThroughNode._fallThroughType
                && base.ProducesSameOutput(node);
        }
    }
}
