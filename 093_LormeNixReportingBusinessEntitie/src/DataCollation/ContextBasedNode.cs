using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Xml;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
  /// <summary>
  /// Node that works on data of a given context type. The context parent and the two traversal
  /// paths are not serialised; callers set them at run time.
  /// </summary>
  [Serializable]
  public abstract class ContextBasedNode : CollationFlowNode
  {
    private const string _requiredContextTypeElementName = "RequiredContextType";
    private const string _allowedContextTypesElementName = "AllowedContextTypes";
    private const string _allowedContextTypeElementName = "AllowedContextType";
    private const string _requiredContextManagerTypeElementName = "RequiredContextManager";

    #region Fields

    private DataContextType _requiredContextType;
    private List<DataContextType> _allowedContextTypes;
    private string _requiredContextManagerTypeFullName;

    [NonSerialized]
    private ContextBasedNode _contextParent;

    [NonSerialized]
    private DataTraversalPath _pathFromParent;

    [NonSerialized]
    private DataTraversalPath _pathFromConversion;

    #endregion

    #region Properties

    public DataContextType RequiredContextType
    {
      get
      {
        return _requiredContextType;
      }
      set
      {
        if (_requiredContextType != value)
        {
          _requiredContextType = value;
          OnPropertyChanged(_requiredContextTypeElementName);
        }
      }
    }

    /// <summary>
    /// Never returns null. A missing list is created on read, including after null has been
    /// assigned.
    /// </summary>
    public List<DataContextType> AllowedContextTypes
    {
      get
      {
        if (_allowedContextTypes == null)
        {
          _allowedContextTypes = new List<DataContextType>();
        }
        return _allowedContextTypes;
      }
      set
      {
        if (_allowedContextTypes != value)
        {
          _allowedContextTypes = value;
          OnPropertyChanged(_allowedContextTypesElementName);
        }
      }
    }

    /// <summary>
    /// Unlike the other properties, setting this raises no PropertyChanged.
    /// </summary>
    public virtual string RequiredContextManagerTypeName
    {
      get
      {
        return _requiredContextManagerTypeFullName;
      }
      set
      {
        _requiredContextManagerTypeFullName = value;
      }
    }

    /// <summary>
    /// Gets or sets the context parent, i.e. the context the from which this node was derived. This is
    /// used to facilitate object browser operations. For exmaple, the context parent will be loop node
    /// containing this node, or in the case of a tree traversal, the parent of this node in the tree.
    /// This property would be null for a node that is only a RunReportNode target.
    /// </summary>
    public ContextBasedNode ContextParent
    {
      get
      {
        return _contextParent;
      }
      set
      {
        _contextParent = value;
      }
    }

    /// <summary>
    /// Gets or sets the path from the parent data object of the context parent to the data object of the
    /// required context type needed by this node. This member is only populated in context menu actions
    /// that require understanding the properties, binding paths, generation path etc. used to access
    /// a property on this node.
    /// </summary>
    public DataTraversalPath PathFromParent
    {
      get
      {
        return _pathFromParent;
      }
      set
      {
        _pathFromParent = value;
      }
    }

    /// <summary>
    /// Gets or sets the path from the top-level data object to the data object that this context
    /// manages. For standard nodes, this path would be populated from the object's converted data.
    /// For traversal nodes, this would be the object's traversal path. This member is only populated
    /// in context menu actions that require understanding the properties, binding paths, generation
    /// path etc. used to access a property on this node.
    /// </summary>
    public DataTraversalPath PathFromConversion
    {
      get
      {
        return _pathFromConversion;
      }
      set
      {
        _pathFromConversion = value;
      }
    }

    #endregion

    #region Constructors

    protected ContextBasedNode()
      : this(string.Empty, null)
    {
    }

    protected ContextBasedNode(string name)
      : this(name, null)
    {
    }

    protected ContextBasedNode(string name, SharedImage image)
      : base(name, image)
    {
    }

    protected ContextBasedNode(XmlNode node)
      : base(node)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Makes the required context type the first in the allowed contexts list.
    /// </summary>
    public void MakeRequiredContextTypeFirstInList()
    {
      MakeContextTypeFirstInList(_requiredContextType);
    }

    /// <summary>
    /// Makes the specified context type the first in the allowed context types
    /// list. If the context type is not in the list, it is inserted.
    /// 
    /// Note that Unknown and TopLevel types are filtered
    /// </summary>
    /// <param name="defaultContextType">New default context type</param>
    public void MakeContextTypeFirstInList(DataContextType defaultContextType)
    {
      // Unknown and TopLevel are never added. Example: with [A, B, C], passing C gives [C, A, B],
      // and passing D gives [D, A, B, C].
      if (defaultContextType == DataContextType.Unknown || defaultContextType == DataContextType.None)
      {
        return;
      }
      
      if (_allowedContextTypes == null)
      {
        _allowedContextTypes = new List<DataContextType>(1);
      }

      // Determine the position of the default context type within the list of
      // allowed context types
      var defaultIndex = _allowedContextTypes.IndexOf(defaultContextType);

      // If the defaultIndex is -1, the context type is not in the list, so
      // insert it
      if (defaultIndex == -1)
      {
        _allowedContextTypes.Insert(0, defaultContextType);
      }
      else if (defaultIndex != 0)
      {
        // otherwise, remove it and insert it at the front of the list 
        // as long as list position is not already first
        _allowedContextTypes.Remove(defaultContextType);
        _allowedContextTypes.Insert(0, defaultContextType);
      }
    }

    /// <summary>
    /// Creates a deep-copy of the node.
    /// </summary>
    /// <returns>A deep-copy of the node.</returns>
    public virtual ContextBasedNode RuntimeClone()
    {
      ContextBasedNode clonedNode = Clone() as ContextBasedNode;

      if (ContextParent != null)
      {
        clonedNode.ContextParent = ContextParent.RuntimeClone();
      }

      if (PathFromParent != null)
      {
        clonedNode.PathFromParent = PathFromParent.Clone() as DataTraversalPath;
      }

      if (PathFromConversion != null)
      {
        clonedNode.PathFromConversion = PathFromConversion.Clone() as DataTraversalPath;
      }

      return clonedNode;
    }

    /// <summary>
    /// Gives the clone its own allowed-types list, so editing one node's list leaves the other
    /// unchanged.
    /// </summary>
    public override object Clone()
    {
      ContextBasedNode clonedNode = base.Clone() as ContextBasedNode;

      if (_allowedContextTypes != null)
      {
        clonedNode._allowedContextTypes = new List<DataContextType>(_allowedContextTypes);
      }
      return clonedNode;
    }

    public override bool Equals(object obj)
    {
      ContextBasedNode rhs = obj as ContextBasedNode;
      return rhs != null && AreContextTypesEquivalent(rhs) && base.Equals(rhs);
    }

    /// <summary>
    /// Only the required type is mixed in. Leaving out the allowed list keeps the hash the same for
    /// lists that Equals treats as matching in any order.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode() ^ _requiredContextType.GetHashCode();
    }

    #endregion

    #region XML Methods

    /// <summary>
    /// Base content is written first. Parsing matches elements by name, so this order is not needed
    /// for reading back.
    /// </summary>
    protected override void WriteContent(XmlWriter writer)
    {
      base.WriteContent(writer);
      XmlHelper.WritePopulatedStringElement(writer, _requiredContextManagerTypeElementName, _requiredContextManagerTypeFullName);
      XmlHelper.SerialiseCollection<DataContextType>(writer, _allowedContextTypesElementName, _allowedContextTypeElementName, _allowedContextTypes);
      XmlHelper.Serialise<DataContextType>(writer, _requiredContextTypeElementName, _requiredContextType, DataContextType.Unknown);
    }

    protected override bool TryParseElement(XmlNode node)
    {
      switch (node.Name)
      {
        case _requiredContextTypeElementName:
          XmlHelper.Deserialise<DataContextType>(node, _requiredContextTypeElementName, Enum.TryParse, ref _requiredContextType);
          break;
        case _allowedContextTypesElementName:
          // Goes through the property rather than the field because the list may still be null;
          // this runs during the base constructor.
          XmlHelper.DeserialiseCollection<DataContextType>(node, _allowedContextTypesElementName, AllowedContextTypes, _allowedContextTypeElementName, Enum.TryParse);
          break;
        case _requiredContextManagerTypeElementName:
          XmlHelper.Deserialise(node, _requiredContextManagerTypeElementName, ref _requiredContextManagerTypeFullName);
          break;
        default:
          return base.TryParseElement(node);
      }

      return true;
    }

    public override bool ProducesSameOutput(CollationFlowNode node)
    {
      ContextBasedNode rhs = node as ContextBasedNode;
      return rhs != null && AreContextTypesEquivalent(rhs) && base.ProducesSameOutput(node);
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Required types must match, and the allowed lists must have the same count, with null
    /// counting as empty. Order is ignored, so [A, B] matches [B, A].
    /// </summary>
    private bool AreContextTypesEquivalent(ContextBasedNode rhs)
    {
      if (_requiredContextType != rhs._requiredContextType)
      {
        return false;
      }

      int allowedContextTypeCount = _allowedContextTypes == null ? 0 : _allowedContextTypes.Count;
      int rhsAllowedContextTypeCount = rhs._allowedContextTypes == null ? 0 : rhs._allowedContextTypes.Count;
      if (allowedContextTypeCount != rhsAllowedContextTypeCount)
      {
        return false;
      }

      if (allowedContextTypeCount > 0)
      {
        foreach (DataContextType rhsAllowedContextType in rhs._allowedContextTypes)
        {
          if (!_allowedContextTypes.Contains(rhsAllowedContextType))
          {
            return false;
          }
        }
      }

      return true;
    }
    #endregion
  }
}
