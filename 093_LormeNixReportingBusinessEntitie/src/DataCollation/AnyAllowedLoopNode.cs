using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    /// <summary>
    /// A node that loops over a list of configured values.
    /// </summary>
    [Serializable]
    public class AnyAllowedLoopNode
        : ContextLoopNode
    {
        #region Class Constants

        /// <summary>
        /// The name of the xml element for the class.
        /// </summary>
        public const string AnyAllowedLoopNodeRootElementName = "AnyAllowedLoopNode";

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the root element for this class.
        /// </summary>
        /// <value>The name of the root element.</value>
        public override string RootElementName
        {
            get { return AnyAllowedLoopNodeRootElementName; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AnyAllowedLoopNode"/> class.
        /// </summary>
        public AnyAllowedLoopNode()
            : this(string.Empty, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnyAllowedLoopNode"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public AnyAllowedLoopNode(string name)
            : this(name, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnyAllowedLoopNode"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="image">The image.</param>
        public AnyAllowedLoopNode(string name, SharedImage image)
            : base(name, image)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnyAllowedLoopNode"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public AnyAllowedLoopNode(XmlNode node)
            : base(node)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called to serialise data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteContent(XmlWriter writer)
        {
            // Adds nothing, so the output is exactly what the base class writes.
            base.WriteContent(writer);
        }

        /// <summary>
        /// Called to attempt to deserialise an element.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        protected override bool TryParseElement(XmlNode node)
        {
            // No elements of its own, so the result is always the base class's answer.
            if (base.TryParseElement(node))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
