/*
 * Base tree node for collation flows. Each node has a name, an optional shared image kept together
 * with its id, ordered modifiers and ordered children, plus parent and next-sibling links. ToXml
 * writes an element named by RootElementName, then the node's content and the NodeModifiers and
 * ChildNodes containers. The XML constructor reads the data back through the virtual
 * TryParseElement, and the static Deserialise maps element names to subclasses. Derived types
 * extend WriteContent and TryParseElement and call base. Three comparisons exist: Equals,
 * ProducesSameOutput and the shallow CompareContentForDefaultFlow. FlowChanged bubbles up through
 * parents to the root.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Foundation.Utilities.Serialization;


namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
  [Serializable]
  [PersistentlySerializable]
  [SuppressMessage("Microsoft.Performance", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "IDisposables are disposed from inside collection classes.")]
  public class CollationFlowNode : CacheableEntity
  {
    #region Child node constants

    /// <summary>
    /// Names of the child elements of a node's XML element; WriteContent, TryParseElement and the
    /// collection writers all rely on them.
    /// </summary>
    private const string _imageIdElementName = "ImageId";
    private const string _nodeIdElementName = "NodeId";
    private const string _nameElementName = "Name";
    private const string _modifiersElementName = "NodeModifiers";
    private const string _childrenElementName = "ChildNodes";
    #endregion

    #region Fields

    /// <summary>
    /// Every constructor here creates both collections, so the comparison methods index them
    /// without null checks.
    /// </summary>
    private EntityCollection<NodeModifier> _modifiers;
    /// <summary>
    /// The sibling and parent links are not written to XML; DeserialiseChildCollection rebuilds
    /// them. Equals and GetHashCode use only the parent's id, so they never recurse up the tree.
    /// </summary>
    private CollationFlowNode _nextSibling;
    private CollationFlowNode _parent;
    private EntityCollection<CollationFlowNode> _children;
    /// <summary>
    /// The id is kept in step with the image by the constructor and the Image setter. XML stores
    /// only the id, so after parsing, _imageId can be set while the image itself is null.
    /// </summary>
    private Guid? _imageId;

    [Associate("_imageId")]
    private SharedImage _image;
    private string _name;

    /// <summary>
    /// The description is not serialised and is lost on a serialisation round trip.
    /// </summary>
    [NonSerialized]
    private string _description;

    /// <summary>
    /// Event handler that is raised when the treeview changes. This event
    /// allows the flow to notify the collator that a change has occurred
    /// to its content.
    /// </summary>
    [field: NonSerialized]
    public event EventHandler FlowChanged;

    /// <summary>
    /// The read-only views are built on first access by Modifiers and Children and are not
    /// serialised.
    /// </summary>
    [NonSerialized]
    [ClientOnly]
    private ReadOnlyObservableCollection<NodeModifier> _readOnlyModifiers;

    [NonSerialized]
    [ClientOnly]
    private ReadOnlyObservableCollection<CollationFlowNode> _readOnlyChildren;

    #endregion

    #region Constructors

    /// <summary>
    /// The name defaults to an empty string, not null, because the Name setter calls _name.Equals
    /// and would throw on a null field.
    /// </summary>
    public CollationFlowNode()
      : this(String.Empty, null)
    {
    }

    public CollationFlowNode(string name)
      : this(name, null)
    {
    }

    public CollationFlowNode(string name, SharedImage image)
    {
      _modifiers = new EntityCollection<NodeModifier>();
      _children = new EntityCollection<CollationFlowNode>();
      _name = name;
      _image = image;
      if (image != null)
      {
        _imageId = image.Id;
      }
      else
      {
        _imageId = null;
      }
    }

    /// <summary>
    /// Each element child is offered to the virtual TryParseElement, so a subclass override runs
    /// before that subclass's constructor body. Elements that no override recognises return false
    /// and are ignored.
    /// </summary>
    public CollationFlowNode(XmlNode node) : this(String.Empty, null)
    {
      foreach (XmlNode childNode in node.ChildNodes)
      {
        if (childNode.NodeType == XmlNodeType.Element)
        {
          TryParseElement(childNode);
        }
      }
    }

    #endregion

    #region Properties

    public CollationFlowNode Parent
    {
      get
      {
        return _parent;
      }

      set
      {
        if (_parent != value)
        {
          _parent = value;
          OnPropertyChanged("Parent");
        }
      }
    }

    /// <summary>
    /// The view is read-only even though it is typed as IList, so adding through it throws
    /// NotSupportedException; edit through GetEditableChildren instead.
    /// </summary>
    public IList<CollationFlowNode> Children
    {
      get
      {
        return CollectionHelper.LazyCreateReadOnlyObservableCollection(_children, ref _readOnlyChildren);
      }
    }

    public int ChildCount
    {
      get
      {
        return _children.Count;
      }
    }

    public IReadOnlyList<NodeModifier> Modifiers
    {
      get
      {
        return CollectionHelper.LazyCreateReadOnlyObservableCollection(_modifiers, ref _readOnlyModifiers);
      }
    }

    /// <summary>
    /// Gets or sets a label for the group.
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }

      set
      {
        // The comparison ignores case, so renaming "Total" to "TOTAL" keeps the old spelling and
        // raises no notification.
        if (!_name.Equals(value, StringComparison.OrdinalIgnoreCase))
        {
          _name = value;
          OnPropertyChanged(_nameElementName);
        }
      }
    }

    /// <summary>
    /// Gets or sets the node that follows this node in its parent node's sequence of children.
    /// </summary>
    /// <value>The sibling of this node. If this is the last child node, null is returned.</value>
    public CollationFlowNode NextSibling
    {
      get
      {
        return _nextSibling;
      }
      set
      {
        if (_nextSibling != value)
        {
          _nextSibling = value;
          OnPropertyChanged("NextSibling");
        }
      }
    }

    /// <summary>
    /// Returns true if this node is able to have child nodes, false otherwise.
    /// </summary>
    public virtual bool CanHaveChildren
    {
      get
      {
        // This is only a flag for callers; nothing in this class checks it before adding children.
        return true;
      }
    }

    /// <summary>
    /// There is no setter; the id changes only through Image or XML parsing.
    /// </summary>
    public Guid? ImageId
    {
      get
      {
        return _imageId;
      }
    }

    public SharedImage Image
    {
      get
      {
        return _image;
      }

      set
      {
        if (_image != value)
        {
          _image = value;
          if (value != null)
          {
            _imageId = value.Id;
          }
          else
          {
            _imageId = null;
          }

          OnPropertyChanged("Image");
        }
      }
    }

    /// <summary>
    /// Subclasses return their element name here. It must match the case label in Deserialise, or a
    /// written node cannot be read back.
    /// </summary>
    public virtual string RootElementName
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// Concrete node types can override this description to return text
    /// relating to the node's configuration.
    /// </summary>
    public virtual string Description
    {
      get
      {
        return _description;
      }
      set
      {
        if (_description != value)
        {
          _description = value;
          OnPropertyChanged("Description");
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the backing collection itself, not a copy, so a caller that adds children must set
    /// Parent and NextSibling itself; only XML parsing does this here.
    /// </summary>
    public EntityCollection<CollationFlowNode> GetEditableChildren()
    {
      return _children;
    }

    public EntityCollection<NodeModifier> GetEditableModifiers()
    {
      return _modifiers;
    }

    /// <summary>
    /// Called by the flow's root node when the treeview is updated
    /// by the user.
    /// </summary>
    public void OnFlowChanged()
    {
      // A change anywhere walks up the Parent chain, and only the node with no parent raises
      // FlowChanged, with null event data. Handlers must therefore be attached to the root; for
      // example, a grandchild's call goes to its child, then to the root, which raises the event.
      if (_parent != null)
      {
        _parent.OnFlowChanged();
      }
      else
      {
        // we are the root
        if (FlowChanged != null)
        {
          FlowChanged.Invoke(this, null);
        }
      }
    }

    /// <summary>
    /// CallerMemberName fills in the calling member's name, so a property setter can call this with
    /// no argument.
    /// </summary>
    public void RaisePropertyChanged([CallerMemberName]string propertyName = "")
    {
      OnPropertyChanged(propertyName);
    }

    #endregion

    #region XML Methods

    /// <summary>
    /// Writes content, then modifiers, then children. Empty collections are omitted, and reading
    /// them back then leaves the collections empty, which is the same result.
    /// </summary>
    public void ToXml(XmlWriter writer)
    {
      writer.WriteStartElement(RootElementName);

      WriteContent(writer);

      if (_modifiers != null && _modifiers.Count > 0)
      {
        WriteNodeModifiers(writer);
      }

      if (_children != null && _children.Count > 0)
      {
        WriteChildNodes(writer);
      }

      writer.WriteEndElement();
    }

    public static CollationFlowNode MakeNodeFromTemplate(CollationFlowNode template)
    {
      // Gives the copy a new id; because Equals compares ids, the copy is not equal to its
      // template.
      CollationFlowNode flowNode = (CollationFlowNode)template.Clone();
      flowNode.Id = Guid.NewGuid();
      return flowNode;
    }

    /// <summary>
    /// Maps an element name to a concrete node type. Unrecognised names return null, which every
    /// caller here skips.
    /// </summary>
    public static CollationFlowNode Deserialise(XmlNode node)
    {
      switch (node.Name)
      {
        case "AnyAllowedLoopNode":
          return new AnyAllowedLoopNode(node);
        case "CollationGroupNode":
          return new CollationGroupNode(node);
        case ContextLoopNode.ContextLoopNodeRootElementName:
          return new ContextLoopNode(node);
        case "FallThroughNode":
          return new FallThroughNode(node);
        case "IncludeFileNode":
          return new IncludeFileNode(node);
        case "ProcessingCommandNode":
          return new ProcessingCommandNode(node);
        case "RunReportNode":
          return new RunReportNode(node);
        case "SequencedNode":
          return new SequencedNode(node);
        default:
          return null;
      }
    }

    /// <summary>
    /// Checks type, counts, parent ids, modifiers by position through IsFunctionallyEquivalent, and
    /// children recursively. This base version ignores the node's own id, name and image, so two
    /// templates with different ids can still produce the same output.
    /// </summary>
    public virtual bool ProducesSameOutput(CollationFlowNode node)
    {
      if (node == null ||
          GetType() != node.GetType() ||
          _modifiers.Count != node._modifiers.Count ||
          _children.Count != node._children.Count)
      {
        return false;
      }

      if (_parent != null)
      {
        // Parents are matched by id only; two root nodes pass because both parents are null.
        if(node._parent == null || _parent._id != node._parent._id)
        {
          return false;
        }
      }
      else if(node._parent != null)
      {
        return false;
      }

      int count = _modifiers.Count;
      for (int index = 0; index < count; index++)
      {
        if (!_modifiers[index].IsFunctionallyEquivalent( node._modifiers[index] ) )
        {
          return false;
        }
      }

      count = _children.Count;
      for (int index = 0; index < count; index++)
      {
        if (!_children[index].ProducesSameOutput(node._children[index]))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// A shallow check: names, image ids and only the counts of modifiers and children, not their
    /// contents.
    /// </summary>
    internal virtual bool CompareContentForDefaultFlow(CollationFlowNode rhs)
    {
      return rhs != null
          && _name == rhs._name
          && _imageId.Equals(rhs._imageId)
          && _modifiers.Count == rhs._modifiers.Count
          && _children.Count == rhs._children.Count;
    }

    /// <summary>
    /// Overrides call this first, so NodeId, Name and ImageId always come before the elements a
    /// subclass adds.
    /// </summary>
    protected virtual void WriteContent(XmlWriter writer)
    {
      XmlHelper.WriteGuidElement(writer, _nodeIdElementName, _id);
      XmlHelper.Serialise<string>(writer, _nameElementName, _name, string.Empty);
      XmlHelper.WriteNullableGuidElement(writer, _imageIdElementName, _imageId);
    }

    /// <summary>
    /// Returns true when the element was consumed. Overrides handle their own names first and fall
    /// back to this method for the rest.
    /// </summary>
    protected virtual bool TryParseElement(XmlNode node)
    {
      switch (node.Name)
      {
        case _nodeIdElementName:
          XmlHelper.Deserialise<Guid>(node, _nodeIdElementName, Guid.TryParse, ref _id);
          break;
        case _nameElementName:
          XmlHelper.Deserialise<string>(node, _nameElementName, XmlHelper.TryParseString, ref _name);
          break;
        case _imageIdElementName:
          XmlHelper.DeserialiseNullable<Guid>(node, _imageIdElementName, Guid.TryParse, ref _imageId);
          break;
        case _modifiersElementName:
          DeserialiseModifiersCollection(node);
          break;
        case _childrenElementName:
          DeserialiseChildCollection(node);
          break;
        default:
          return false;
      }

      return true;
    }

    /// <summary>
    /// Specialised equals to check equality of 2 nodes
    /// </summary>
    /// <param name="obj">Node to compare against</param>
    /// <returns>True if the nodes are equal based on the criteria used in this override of GetHashCode()</returns>
    public override bool Equals(object obj)
    {
      CollationFlowNode rhs = obj as CollationFlowNode;
      // The name comparison here is case-sensitive, unlike the Name setter.
      if (rhs == null ||
          _id != rhs._id ||
          _name != rhs._name ||
          !_imageId.Equals(rhs._imageId) ||
          _modifiers.Count != rhs._modifiers.Count ||
          _children.Count != rhs._children.Count)
      {
        return false;
      }

      if (_parent != null)
      {
        if(rhs._parent == null || _parent.Id != rhs.Parent.Id)
        {
          return false;
        }
      }
      else if (rhs._parent != null)
      {
        return false;
      }

      // Modifiers and children must be equal at each position, and children are compared
      // recursively down the subtree.
      int count = _modifiers.Count;
      for (int index = 0; index < count; index++)
      {
        if (!_modifiers[index].Equals(rhs._modifiers[index]))
        {
          return false;
        }
      }

      count = _children.Count;
      for (int index = 0; index < count; index++)
      {
        if (!_children[index].Equals(rhs._children[index]))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Overriding GetHashCode as we've overridden Equals
    /// </summary>
    /// <returns>Hashcode for CollationFlowNode</returns>
    public override int GetHashCode()
    {
      // Combines name, id, image id, parent id and every modifier and child hash with XOR. The
      // order of children therefore does not change the hash, and two identical entries cancel
      // out.
      int hash = _name == null ? 0 : _name.GetHashCode();
      hash ^= _id.GetHashCode();
      hash ^= _imageId.GetHashCode();

      if (_parent != null)
      {
        hash ^= _parent.Id.GetHashCode();
      }

      foreach (NodeModifier modifier in _modifiers)
      {
        hash ^= modifier.GetHashCode();
      }

      foreach (CollationFlowNode node in _children)
      {
        hash ^= node.GetHashCode();
      }

      return hash;
    }

    private void WriteNodeModifiers(XmlWriter writer)
    {
      writer.WriteStartElement(_modifiersElementName);

      foreach (NodeModifier modifier in _modifiers)
      {
        modifier.ToXml(writer);
      }

      writer.WriteEndElement();
    }

    private void WriteChildNodes(XmlWriter writer)
    {
      writer.WriteStartElement(_childrenElementName);

      foreach (CollationFlowNode node in _children)
      {
        node.ToXml(writer);
      }

      writer.WriteEndElement();
    }

    private void DeserialiseModifiersCollection(XmlNode node)
    {
      foreach (XmlNode childNode in node.ChildNodes)
      {
        if (childNode.NodeType == XmlNodeType.Element)
        {
          NodeModifier modifier = NodeModifier.Deserialise(childNode);
          if (modifier != null)
          {
            _modifiers.Add(modifier);
          }
        }
      }
    }

    /// <summary>
    /// Each recognised child gets this node as its parent and becomes the previous child's
    /// NextSibling; the last child keeps a null sibling. For example, children A, an unknown
    /// element X, and B give [A, B] with A.NextSibling set to B, because the skipped element never
    /// becomes prevChild.
    /// </summary>
    private void DeserialiseChildCollection(XmlNode node)
    {
      CollationFlowNode prevChild = null;
      foreach (XmlNode childNode in node.ChildNodes)
      {
        if (childNode.NodeType == XmlNodeType.Element)
        {
          CollationFlowNode child = CollationFlowNode.Deserialise(childNode);
          if (child != null)
          {
            _children.Add(child);
            child.Parent = this;
            if (prevChild != null)
            {
              prevChild.NextSibling = child;
            }

            prevChild = child;
          }
        }
      }
    }

    #endregion
  }
}
