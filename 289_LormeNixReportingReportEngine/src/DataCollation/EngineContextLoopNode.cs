using System;
using System.Xml;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// Loop node that is context based.
    /// 
    /// Node that recieves a context from  a parent node enters a loop at one end, with a loop terminator occurring at the other end.
    /// </summary>
    [Serializable]
    public class EngineContextLoopNode : EngineContextBasedNode, IContextLoopNode<EngineCollationFlowNode, EngineNodeModifier>
    {
        #region Construction
        /// <summary>
        /// Default constructor
        /// </summary>
        public EngineContextLoopNode()
            : this(string.Empty)
        { }
        /// <summary>
        /// Basic constructor that doesn't bind to a data process node.
        /// </summary>
        public EngineContextLoopNode(string name)
            : base(name)
        { }

        /// <summary>
        /// Construct a EngineContextLoopNode from an XmlNode that is usually loaded from the flow xml from the /Flows/Flows[@Type="COLLATION"]/Nodes element
        /// </summary>
        public EngineContextLoopNode(XmlNode node)
            : base(node)
        { }
        #endregion Construction

        #region Public properties

        /// <summary>
        /// This name is the XML root element for the node type, so changing it stops previously
        /// saved flows from loading as loop nodes.
        /// </summary>
        public override string RootElementName { get { return "ContextLoopNode"; } }


     #endregion public properties

        #region Serialisation Members
        /// <summary>
        /// Serialises an EngineContextLoopNode to XML.
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteContent(XmlWriter writer)
        {
            // A loop node adds no fields of its own. It serialises only what the context-based
            // base class holds.
            base.WriteContent(writer);
        }

        /// <summary>
        /// Reads/parses an EngineContextLoopNode element from XML
        /// </summary>
        /// <param name="node"></param>
        protected override bool TryParseElement(XmlNode node)
        {
            // Every element is handed to the base parser, since the loop node has no elements of
            // its own.
            switch (node.Name)
            {
                default:
                    return base.TryParseElement(node);
            }
        }
        #endregion Serialisation Members
    }
}
