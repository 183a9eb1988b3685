/*
 * Models one node of a collation flow tree, holding ordered child nodes and node modifiers, links
 * to its parent and next sibling, and an XML form it can be rebuilt from. ToXml writes an element
 * named by the subclass's RootElementName, then the WriteContent fields, then optional
 * NodeModifiers and ChildNodes blocks. The XmlNode constructor passes each child element to
 * TryParseElement, and the static Deserialise picks the concrete subclass from the element name.
 * Clone is built on that round trip, so only state that is written and parsed back survives, plus
 * Description, which is copied by hand. Equals, ProducesSameOutput and
 * CompareContentForDefaultFlow each compare a different subset of a node's state.
 */
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
	/// <summary>
	/// Class representing any node which is a part of a collation flow.
	/// </summary>
	public class EngineCollationFlowNode : BaseObservable, ICollationFlowNode<EngineCollationFlowNode, EngineNodeModifier>, ICloneable
	{
		/// <summary>
		/// Backing list for modifiers; Modifiers exposes a read-only view of it and
		/// GetEditableModifiers hands out the list itself.
		/// </summary>
		private ObservableCollection<EngineNodeModifier> _modifiers;

		/// <summary>
		/// Within this class, Parent and NextSibling are set only when children are parsed from
		/// XML, not when the child list is edited.
		/// </summary>
		private EngineCollationFlowNode _nextSibling;
		private EngineCollationFlowNode _parent;
		private ObservableCollection<EngineCollationFlowNode> _children;
		private Nullable<Guid> _imageId;
		private String _name;
		private String _description;

		/// <summary>
		/// Created on first access to Children or Modifiers and then reused.
		/// </summary>
		private ReadOnlyObservableCollection<EngineNodeModifier> _readOnlyModifiers;
		private ReadOnlyObservableCollection<EngineCollationFlowNode> _readOnlyChildren;

		public event EventHandler FlowChanged;

		public EngineCollationFlowNode() : this(String.Empty) { }

		/// <summary>
		/// Stays Guid.Empty for a node built by name until a NodeId element is parsed, the Id
		/// setter is used or MakeNodeFromTemplate assigns a new Guid.
		/// </summary>
		protected Guid _id = Guid.Empty;

		public EngineCollationFlowNode(string name)
		{
			_modifiers = new ObservableCollection<EngineNodeModifier>();

			_children = new ObservableCollection<EngineCollationFlowNode>();

			_name = name;
			_imageId = Guid.Empty;
		}

		/// <summary>
		/// Chains to the name constructor first so the collections exist before TryParseElement
		/// adds to them; because TryParseElement is virtual, a subclass override runs here before
		/// that subclass's own constructor body.
		/// </summary>
		public EngineCollationFlowNode(XmlNode node) : this(String.Empty)
		{
			foreach (XmlNode collationNode in node.ChildNodes)
			{
				if (collationNode.NodeType == XmlNodeType.Element)
				{
					TryParseElement(collationNode);
				}
			}
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public Guid Id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Gets or sets the parent node.
		/// </summary>
		public EngineCollationFlowNode Parent
		{
			get { return _parent; }
			set
			{
				if (!Object.ReferenceEquals(_parent, value))
				{
					_parent = value;
					OnPropertyChanged("Parent");
				}
			}
		}

		/// <summary>
		/// Gets the child nodes.
		/// </summary>
		public IList<EngineCollationFlowNode> Children
		{
			// Typed as IList but backed by a read-only wrapper, so changes to the children must go
			// through GetEditableChildren.
			get { return CollectionHelper.LazyCreateReadOnlyObservableCollection(_children, ref _readOnlyChildren); }
		}

		/// <summary>
		/// Gets the child count.
		/// </summary>
		public int ChildCount
		{
			// Reads the backing list directly, so it does not create the read-only wrapper.
			get { return _children.Count; }
		}

		/// <summary>
		/// Gets the modifiers.
		/// </summary>
		public IReadOnlyList<EngineNodeModifier> Modifiers
		{
			get { return CollectionHelper.LazyCreateReadOnlyObservableCollection(_modifiers, ref _readOnlyModifiers); }
		}

		public String Name
		{
			get { return _name; }
			set
			{
				// The name is compared case-sensitively, so a change of case only is stored and
				// notified. It throws if the current name is null.
				if (!_name.Equals(value, StringComparison.Ordinal))
				{
					_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// Gets or sets the next sibling node.
		/// </summary>
		public EngineCollationFlowNode NextSibling
		{
			get { return _nextSibling; }
			set
			{
				if (! Object.ReferenceEquals(_nextSibling, value))
				{
					_nextSibling = value;
					OnPropertyChanged("NextSibling");
				}
			}
		}

		public virtual Boolean CanHaveChildren
		{
			get { return true; }
		}

		public Nullable<Guid> ImageId
		{
			get { return _imageId; }
		}

		public virtual String RootElementName
		{
			// The base returns null; each subclass returns the element name that Deserialise maps
			// back to that subclass.
			get { return null; }
		}

		/// <summary>
		/// Description is never written to or read from XML, so it survives only through the
		/// explicit copy in Clone.
		/// </summary>
		public virtual String Description
		{
			get { return _description; }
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

		#region Public method

		/// <summary>
		/// Gets a list of child nodes, the collection of which can be modified.
		/// </summary>
		/// <returns>An <see cref="IList{T}"/> containing the child nodes.</returns>
		public IList<EngineCollationFlowNode> GetEditableChildren()
		{
			return _children;
		}
		/// <summary>
		/// Gets a list of modifiers, the collection of which can be modified.
		/// </summary>
		/// <returns>An <see cref="IList{T}"/> containing the modifiers.</returns>
		public IList<EngineNodeModifier> GetEditableModifiers()
		{
			return _modifiers;
		}

		/// <summary>
		/// Walks up the parent chain and raises FlowChanged only on the root node, with null event
		/// args, so handlers attached to a non-root node are not called by this method.
		/// </summary>
		public void OnFlowChanged()
		{
			if (_parent != null)
			{
				_parent.OnFlowChanged();
			}
			else
			{
				if (FlowChanged != null)
				{
					FlowChanged(this, null);
				}
			}
		}

		public void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement(RootElementName);

			WriteContent(writer);

			// Empty collections write no block; parsing a missing block leaves the collection
			// empty, so both cases round-trip the same.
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

		/// <summary>
		/// The clone keeps the template's NodeId from the XML, so the new Guid makes the top node
		/// distinct; its children keep their template ids.
		/// </summary>
		public static EngineCollationFlowNode MakeNodeFromTemplate(EngineCollationFlowNode template)
		{
			EngineCollationFlowNode node = (EngineCollationFlowNode)template.Clone();
			node.Id = Guid.NewGuid();
			return node;
		}

		#endregion Public methods

		#region Virtual methods

		/// <summary>
		/// Ignores id, name, image and description; requires the same runtime type, a parent with
		/// the same id (or no parent on both sides), modifiers that are functionally equivalent
		/// pair by pair in the same order, and children that match recursively in the same order.
		/// </summary>
		public virtual bool ProducesSameOutput(EngineCollationFlowNode node)
		{
			if (node == null ||
				GetType() != node.GetType() ||
				_modifiers.Count != node._modifiers.Count ||
				_children.Count != node._children.Count)
			{
				return false;
			}

			// The parent is matched by id alone, which stops the comparison from climbing back up
			// the tree.
			if (_parent != null)
			{
				if (node._parent == null ||
					_parent._id != node._parent._id)
				{
					return false;
				}
			}
			else if (node._parent != null)
			{
				return false;
			}

			int modifierCount = _modifiers.Count;
			for (int i = 0; i < modifierCount; i++)
			{
				if (!_modifiers[i].IsFunctionallyEquivalent(node._modifiers[i]))
				{
					return false;
				}
			}

			int childCount = _children.Count;
			for (int i = 0; i < childCount; i++)
			{
				if (!_children[i].ProducesSameOutput(node._children[i]))
				{
					return false;
				}
			}

			return true;
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Does not recurse into children here; callers such as CompareDefaultFlows pair children
		/// up by index themselves.
		/// </summary>
		internal virtual Boolean CompareContentForDefaultFlow(EngineCollationFlowNode rhs)
		{
			//	At this level, we just need to compare the node name, image id, modifiers and child count.
			if (rhs == null)
			{
				return false;
			}

			// The name comparison is ordinal and case-sensitive, and two null image ids count as
			// equal.
			if (_name != rhs._name ||
				!_imageId.Equals(rhs._imageId) ||
				_modifiers.Count != rhs._modifiers.Count ||
				_children.Count != rhs._children.Count)
			{
				return false;
			}

			return true;
		}

		#endregion Internal methods

		#region Protected Methods

		protected virtual void WriteContent(XmlWriter writer)
		{
			XmlHelper.WriteGuidElement(writer, "NodeId", Id);
			XmlHelper.Serialise(writer, "Name", _name, String.Empty);
			XmlHelper.WriteNullableGuidElement(writer, "ImageId", _imageId);
		}

		/// <summary>
		/// Returns false for element names this level does not handle, so an override can tell
		/// which elements are left for it.
		/// </summary>
		protected virtual bool TryParseElement(XmlNode node)
		{
			switch (node.Name)
			{
				case "NodeId":
					XmlHelper.Deserialise<Guid>(node, "NodeId", Guid.TryParse, ref _id);
					break;
				case "Name":
					XmlHelper.Deserialise<String>(node, "Name", XmlHelper.TryParseString, ref _name);
					break;
				case "ImageId":
					XmlHelper.DeserialiseNullable<Guid>(node, "ImageId", Guid.TryParse, ref _imageId);
					break;
				// A repeated NodeModifiers or ChildNodes element appends to what is already there
				// rather than replacing it.
				case "NodeModifiers":
					DeserialiseModifiersCollection(node);
					break;
				case "ChildNodes":
					DeserialiseChildCollection(node);
					break;
				default:
					return false;
			}

			return true;
		}

		#endregion Protected Methods

		#region Private Methods

		private void WriteNodeModifiers(XmlWriter writer)
		{
			writer.WriteStartElement("NodeModifiers");
			foreach (var modifier in _modifiers)
			{
				modifier.ToXml(writer);
			}
			writer.WriteEndElement();
		}

		private void WriteChildNodes(XmlWriter writer)
		{
			writer.WriteStartElement("ChildNodes");
			foreach (var node in _children)
			{
				node.ToXml(writer);
			}
			writer.WriteEndElement();
		}

		private void DeserialiseModifiersCollection(XmlNode node)
		{
			foreach (XmlNode modifierNode in node.ChildNodes)
			{
				if (modifierNode.NodeType == XmlNodeType.Element)
				{
					EngineNodeModifier modifier = EngineNodeModifier.Deserialise(modifierNode);
					if (modifier != null)
					{
						_modifiers.Add(modifier);
					}
				}
			}
		}

		private void DeserialiseChildCollection(XmlNode node)
		{
			// Links each parsed child to the one before it in document order; elements Deserialise
			// does not recognise are skipped without breaking the chain, and the last child's
			// NextSibling stays null.
			EngineCollationFlowNode previousChild = null;

			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.Element)
				{
					EngineCollationFlowNode childFlowNode = EngineCollationFlowNode.Deserialise(childNode);
					if (childFlowNode != null)
					{
						_children.Add(childFlowNode);
						childFlowNode.Parent = this;

						if (previousChild != null)
						{
							previousChild.NextSibling = childFlowNode;
						}

						previousChild = childFlowNode;
					}
				}
			}
		}

		#endregion Private Methods

		#region Public Static Methods

		/// <summary>
		/// Maps an element name to its node type; for example a ContextLoopNode element yields an
		/// EngineContextLoopNode built from it, and any unknown name yields null, which the callers
		/// in this class skip.
		/// </summary>
		public static EngineCollationFlowNode Deserialise(XmlNode node)
		{
			switch (node.Name)
			{
				case "AnyAllowedLoopNode":
					return new EngineAnyAllowedLoopNode(node);
				case "CollationGroupNode":
					return new EngineCollationGroupNode(node);
				case "ContextLoopNode":
					return new EngineContextLoopNode(node);
				case "FallThroughNode":
					return new EngineFallThroughNode(node);
				case "IncludeFileNode":
					return new EngineIncludeFileNode(node);
				case "ProcessingCommandNode":
					return new EngineProcessingCommandNode(node);
				case "RunReportNode":
					return new EngineRunReportNode(node);
				case "SequencedNode":
					return new EngineSequencedNode(node);
				default:
					return null;
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Unlike ProducesSameOutput, this checks id, name and image id, compares modifiers with
		/// Equals, and does not check the runtime type; Description is not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			//	We must handle the comparison of the parent property carefully as these classes are recursive

			EngineCollationFlowNode rhs = obj as EngineCollationFlowNode;
			if (rhs == null ||
				_id != rhs._id ||
				_name != rhs._name ||
				!_imageId.Equals(rhs._imageId) ||
				_modifiers.Count != rhs._modifiers.Count ||
				_children.Count != rhs._children.Count)
			{
				return false;
			}

			// The parent is compared by id only, since comparing it with Equals would compare its
			// children, including this node, again.
			if (_parent != null)
			{
				if (rhs._parent == null ||
					_parent.Id != rhs.Parent.Id)
				{
					return false;
				}
			}
			else if (rhs._parent != null)
			{
				return false;
			}

			int modifiersCount = _modifiers.Count;
			for (int i = 0; i < modifiersCount; i++)
			{
				if (!_modifiers[i].Equals(rhs._modifiers[i]))
				{
					return false;
				}
			}

			int childrenCount = _children.Count;
			for (int i = 0; i < childrenCount; i++)
			{
				if (!_children[i].Equals(rhs._children[i]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// XOR makes the result independent of the order of modifiers and children, and equal
		/// hashes cancel: two children that both hash to h contribute h ^ h = 0. The parent
		/// contributes only its id, matching Equals.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = _name != null ? _name.GetHashCode() : 0;
			hashCode = hashCode ^ _id.GetHashCode();
			hashCode = hashCode ^ _imageId.GetHashCode();

			if (_parent != null)
			{
				hashCode = hashCode ^ _parent.Id.GetHashCode();
			}

			foreach (EngineNodeModifier modifier in _modifiers)
			{
				hashCode = hashCode ^ modifier.GetHashCode();
			}

			foreach (EngineCollationFlowNode childNode in _children)
			{
				hashCode = hashCode ^ childNode.GetHashCode();
			}

			return hashCode;
		}

		#endregion

		#region Implementation of ICloneable

		/// <summary>
		/// The clone's type is whatever Deserialise maps RootElementName to; the rebuilt children
		/// point to the clone as parent and are linked as siblings, while the clone's own Parent
		/// and NextSibling are left unset.
		/// </summary>
		public virtual object Clone()
		{
			//	The type of this instance may not be known, because this class is the base type.  It should not
			//	therefore be assumed that this instance has a default (empty) constructor.  We will therefore clone
			//	this instance via serialisation/deserialisation.

			StringBuilder sb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(sb))
			{
				ToXml(writer);
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(sb.ToString());
			EngineCollationFlowNode clone2 = EngineCollationFlowNode.Deserialise(xmlDoc.DocumentElement);
			clone2.Description = _description;
			return clone2;
		}

		#endregion
	}
}
