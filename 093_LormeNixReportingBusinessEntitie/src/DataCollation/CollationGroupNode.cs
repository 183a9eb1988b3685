using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    /// <summary>
    /// A node that groups files by development and issues them as a combined set of reports.
    /// </summary>
    [Serializable]
    public class CollationGroupNode
        : CollationFlowNode
    {
        #region Class Constants

        /// <summary>
        /// The name of the xml element for the class.
        /// </summary>
        public const string CollationGroupNodeRootElementName = "CollationGroupNode";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CollationGroupNode"/> class.
        /// </summary>
        public CollationGroupNode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollationGroupNode"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public CollationGroupNode(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollationGroupNode"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="image">The image.</param>
        public CollationGroupNode(string name, SharedImage image)
            : base(name, image)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollationGroupNode"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public CollationGroupNode(XmlNode node)
            : base(node)
        {
        }
        #endregion

        #region Public Instance Methods
        /// <summary>
        /// Gets the name of the root element for this class.
        /// </summary>
        /// <value>The name of the root element.</value>
        public override string RootElementName
        {
            // This name must differ from the other node types' root names, because a reader uses
            // it to tell the types apart.
            get { return CollationGroupNodeRootElementName; }
        }
        #endregion

        #region Protected Instance Methods
        
        /// <summary>
        /// Called to serialise data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteContent(XmlWriter writer)
        {
            // Writes only the base content.
            base.WriteContent(writer);
        }

        /// <summary>
        /// Called to attempt to deserialise an element.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        protected override bool TryParseElement(XmlNode node)
        {
            // Unknown elements get the base class's result, and nothing is added here.
            if (base.TryParseElement(node))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
