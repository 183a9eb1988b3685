using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    /// <summary>
    /// Modifier with no fields of its own. Its meaning lies in its type and root element name.
    /// </summary>
    [Serializable]
    public class OutputStreamBreakModifier
        : NodeModifier
    {
        #region Class Constants
        /// <summary>
        /// The name of the xml element for the class.
        /// </summary>
        public const string OutputStreamBreakModifierRootElementName = "OutputStreamBreakModifier";
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputStreamBreakModifier"/> class.
        /// </summary>
        public OutputStreamBreakModifier()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputStreamBreakModifier"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public OutputStreamBreakModifier(XmlNode node)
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
            get { return OutputStreamBreakModifierRootElementName; }
        }
        #endregion

        #region Methods
        /// <summary> Inheritdoc /> </summary>
        public override bool Equals(object obj)
        {
            // The type check must come first so different modifier kinds with equal base state are
            // not equal.
            if (obj is OutputStreamBreakModifier)
            {
                return base.Equals(obj);
            }
            return false;
        }

        /// <summary>  Inheritdoc /> </summary>
        public override int GetHashCode()
        {
            // Stays consistent with Equals because no fields are added here.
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
