/*
 * A context-based node whose only addition is its XML element name. All content, parsing and
 * comparison comes from ContextBasedNode and CollationFlowNode.
 */
using System;
using LormeNix.Reporting.SystemHelper;
using System.Xml;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.ReportEngine.DataContext;


namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
  [Serializable]
  public class ContextLoopNode : ContextBasedNode
  {
    /// <summary>
    /// This constant is also the case label in CollationFlowNode.Deserialise, so writing and
    /// reading share one name.
    /// </summary>
    public const string ContextLoopNodeRootElementName = "ContextLoopNode";


    #region Constructors

    public ContextLoopNode()
      : this(string.Empty, null)
    {
    }

    public ContextLoopNode(string name)
      : this(name, null)
    {
    }

    public ContextLoopNode(string name, SharedImage image)
      : base(name, image)
    {
    }

    /// <summary>
    /// Parsing happens in the base constructor, through the virtual TryParseElement chain.
    /// </summary>
    public ContextLoopNode(XmlNode node)
      : base(node)
    {
    }

    #endregion

    #region Public Members

    /// <summary>
    /// Root element name used for serialisation.
    /// </summary>
    public override string RootElementName
    {
      get
      {
        return ContextLoopNodeRootElementName;
      }
    }

    #endregion

    #region XML Methods

    /// <summary>
    /// A pass-through: this node writes nothing beyond what its base types write.
    /// </summary>
    protected override void WriteContent(XmlWriter writer)
    {
      base.WriteContent(writer);
    }

    /// <summary>
    /// A pass-through, so any element that the base types do not know is ignored.
    /// </summary>
    protected override bool TryParseElement(XmlNode node)
    {
      return base.TryParseElement(node);
    }

    #endregion
  }
}
