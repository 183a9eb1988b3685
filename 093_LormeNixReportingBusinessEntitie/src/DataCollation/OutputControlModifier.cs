using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    /// <summary>
    /// Modifier with no fields of its own. Two instances differ only in the state the base modifier
    /// holds.
    /// </summary>
    [Serializable]
    public class OutputControlModifier
        : NodeModifier
    {

        #region Class Constants
        /// <summary>
        /// The name of the xml element for the class.
        /// </summary>
        public const string OutputControlModifierRootElementName = "OutputControlModifier";
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputControlModifier"/> class.
        /// </summary>
        public OutputControlModifier()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputControlModifier"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public OutputControlModifier(XmlNode node)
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
            get { return OutputControlModifierRootElementName; }
        }
        #endregion

        #region Methods

        /// <summary> Inheritdoc /> </summary>
        public override bool Equals(object obj)
        {
            // The type check keeps other modifier kinds with equal base state from comparing
            // equal.
            if (obj is OutputControlModifier)
            {
                return base.Equals(obj);
            }
            return false;
        }

        /// <summary>  Inheritdoc /> </summary>
        public override int GetHashCode()
        {
            // Equality adds only a type check, so the base hash stays consistent with it.
            return base.GetHashCode();
        }

        /// <summary>
        /// Called to serialise data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteContent(XmlWriter writer)
        {
            // Writes only the base content under this class's root name.
            base.WriteContent(writer);
        }

        /// <summary>
        /// Called to attempt to deserialise an element from a node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        protected override bool TryParseElement(XmlNode node)
        {
            return base.TryParseElement(node);
        }
        #endregion
    }
}
