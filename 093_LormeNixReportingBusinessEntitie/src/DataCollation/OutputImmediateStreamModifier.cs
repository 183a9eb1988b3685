using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    /// <summary>
    /// Modifier with no fields of its own. It exists to be told apart by type and by its XML root
    /// element name.
    /// </summary>
    [Serializable]
    public class OutputImmediateStreamModifier
        : NodeModifier
    {

        #region Class Constants
        /// <summary>
        /// The name of the xml element for the class.
        /// </summary>
        public const string OutputImmediateStreamModifierRootElementName = "OutputImmediateStreamModifier";
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputImmediateStreamModifier"/> class.
        /// </summary>
        public OutputImmediateStreamModifier()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputImmediateStreamModifier"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public OutputImmediateStreamModifier(XmlNode node)
            :this()
        {
            DeserialiseContent(node);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the name of the root element for this class.
        /// </summary>
        /// <value>The name of the root element.</value>
        protected override string RootElementName
        {
            get { return OutputImmediateStreamModifierRootElementName; }
        }
        #endregion

        #region Methods
        /// <summary> Inheritdoc /> </summary>
        public override bool Equals(object obj)
        {
            // The type check stops other modifiers with the same base state from comparing equal.
            if (obj is OutputImmediateStreamModifier)
            {
                return base.Equals(obj);
            }
            return false;
        }

        /// <summary>  Inheritdoc /> </summary>
        public override int GetHashCode()
        {
            // Equality adds no fields, so the base hash is enough.
            return base.GetHashCode();
        }

        /// <summary>
        /// Called to serialise data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);
        }

        /// <summary>
        /// Called to attempt to deserialise an element from a node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        protected override bool TryParseElement(XmlNode node)
        {
            // Every element is handled by the base modifier.
            return base.TryParseElement(node);
        }

        #endregion
    }
}
