/*
 * Wraps an ImportTemplateNode as a tree item with a parent link, an ordered child collection, an
 * editable name, and expansion, selection and tick states. The tick state lives in the wrapped
 * node's IsSelected. Ticking cascades down to all children unless the wrapped node is an
 * application category or entity type node. Ticking on also sets the parent's flag one level up,
 * without cascading through the parent. Structural edits work on Children lists and create
 * wrappers through DisplayImportTemplateNodeFactory. Subclasses supply SetNameAndType, which runs
 * from the base constructor and after each rename.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	public abstract class DisplayImportTemplateNode : ObservableObject
	{
		public string Name
		{
			get { return _importTemplateNode.Name; }
			set
			{
				// Renames are silently ignored while CanEditName is false.
				if (CanEditName == false) return;

				// The value is trimmed before comparing, so setting "Beams " on a node named
				// "Beams" changes nothing. A null value throws here.
				string newName = value.Trim();
				if (_importTemplateNode.Name != newName)
				{
					_importTemplateNode.Name = newName;
					OnPropertyChanged(() => Name);
					// Keeps NameAndType in step with the new name.
					SetNameAndType();
				}
			}
		}
		private string _nameAndType;
		public string NameAndType
		{
			get { return _nameAndType; }
			protected set { Set(ref _nameAndType, value); }
		}

		protected ImportTemplateNode _importTemplateNode;
		public ImportTemplateNode ImportTemplateNode { get { return _importTemplateNode; } }
		private DisplayImportTemplateNode _parent;
		public DisplayImportTemplateNode Parent
		{
			get { return _parent; }
			protected set { SetObject(ref _parent, value); }
		}
		private EntityCollection<DisplayImportTemplateNode> _children;
		private bool _canHaveChildren;
		public bool CanHaveChildren
		{
			get { return _canHaveChildren; }
			set { Set(ref _canHaveChildren, value); }
		}
		public EntityCollection<DisplayImportTemplateNode> Children { get { return _children; } }

		private bool _isExpandedNode;
		public bool IsExpandedNode
		{
			get
			{
				return _isExpandedNode;
			}
			set
			{
				// Expanding walks up the parent chain so every ancestor opens. Collapsing never
				// touches the parent.
				if (Set(ref _isExpandedNode, value) && _isExpandedNode && _parent != null)
				{
					_parent.IsExpandedNode = true;
				}
			}
		}

		/// <summary>
		/// Fixed in the constructor. When it is true, ticking does not cascade to children.
		/// </summary>
		private bool _ignoreChildren;
		private bool _isSelectedNode;
		public bool IsSelectedNode
		{
			get { return _isSelectedNode; }
			set { Set(ref _isSelectedNode, value); }
		}
		private bool _isEditingName;
		public bool IsEditingName
		{
			get { return _isEditingName; }
			set { Set(ref _isEditingName, value); }
		}
		private bool _canEditName;
		public bool CanEditName
		{
			get { return _canEditName; }
			set { Set(ref _canEditName, value); }
		}

		public virtual bool IsTicked
		{
			get { return ImportTemplateNode.IsSelected; }
			set
			{
				// The equality guard stops repeated notifications and cascades when the value is
				// unchanged.
				if (ImportTemplateNode.IsSelected != value)
				{
					ImportTemplateNode.IsSelected = value;
					if (!_ignoreChildren)
					{
						ChangeChildrenNodeState(Children, value);
					}
					OnPropertyChanged(() => IsTicked);

					if (Parent != null)
					{
						// Only ticking on propagates upward. Unticking every child leaves the
						// parent ticked, and the parent's flag is written directly, so its other
						// children and the grandparent are untouched.
						if (value && !Parent.IsTicked)
						{
							Parent.ImportTemplateNode.IsSelected = value;
							Parent.OnPropertyChanged(() => IsTicked);
						}
					}
				}
			}
		}

		protected DisplayImportTemplateNode(ImportTemplateNode importTemplateNode, bool canEditName, bool canHaveChildren, DisplayImportTemplateNode parent)
		{
			_importTemplateNode = importTemplateNode;
			_ignoreChildren = importTemplateNode is ApplicationCategoryNode || importTemplateNode is EntityTypeNode;
			_parent = parent;
			_children = new EntityCollection<DisplayImportTemplateNode>();
			_canHaveChildren = canHaveChildren;
			_canEditName = canEditName;
			_isEditingName = false;
			// This runs before the subclass constructor body, so overrides cannot rely on fields
			// that the body sets.
			SetNameAndType();
		}

		protected abstract void SetNameAndType();

		/// <summary>
		/// Returns null when there is no parent, when the parent cannot hold children, when this
		/// node is not in the parent's list, or when it is the first child.
		/// </summary>
		public DisplayImportTemplateNode FindPreviousSiblingNode()
		{
			if (Parent == null || !Parent.CanHaveChildren) return null;

			int index = Parent.Children.IndexOf(this);
			if (index == -1) 
			{
				return null;
			}

			if (index != 0)
			{
				return Parent.Children[index-1];
			}
			return null;
		}
		public DisplayImportTemplateNode AddSiblingNode(ImportTemplateNode node)
		{
			if (node == null || Parent == null || !Parent.CanHaveChildren) return null;
			// The new node goes directly after this node in the parent's list.
			return Parent.AddChildNode(node, this);
		}
		public DisplayImportTemplateNode AddChildNode(ImportTemplateNode node, DisplayImportTemplateNode immediatePreviousSiblingNode = null)
		{
			if (node == null || !CanHaveChildren) return null;

			// A null or absent sibling gives -1, and the pre-increment below turns that into 0, so
			// the node is inserted first. A sibling at index 2 puts the new node at index 3.
			int immediatePreviousSiblingNodeIndex = Children.IndexOf(immediatePreviousSiblingNode);

			DisplayImportTemplateNode nodeToAdd = DisplayImportTemplateNodeFactory.Create(node, this);
			// The factory returns null for unknown node types. In that case nothing is inserted
			// and null is returned.
			if (nodeToAdd != null)
			{
				Children.Insert(++immediatePreviousSiblingNodeIndex, nodeToAdd);
			}
			return nodeToAdd;
		}
		public bool RemoveChildNode(DisplayImportTemplateNode nodeToRemove)
		{
			if (nodeToRemove == null || !CanHaveChildren) return false;
		
			return Children.Remove(nodeToRemove);
		}
		/// <summary>
		/// Outdents a child so it sits right after this node in the grandparent's list. If this
		/// node is at index 1 there, the child lands at index 2. If this node is not found, the
		/// child is appended.
		/// </summary>
		public bool MoveChildNodeToParent(DisplayImportTemplateNode nodeToMove)
		{
			if (nodeToMove == null || !CanHaveChildren || Parent == null || !Parent.CanHaveChildren) return false;

			bool moved = false;
			if (Children.Remove(nodeToMove))
			{
				int thisIndex = Parent.Children.IndexOf(this);
				thisIndex = thisIndex == -1 ? Parent.Children.Count : thisIndex + 1;
				nodeToMove.Parent = Parent;
				Parent.Children.Insert(thisIndex, nodeToMove);
				moved = true;
			}
			return moved;
		}
		/// <summary>
		/// Indents a child into its previous sibling as that sibling's last child. This fails when
		/// the child is first, when the sibling cannot hold children, or when the child is not in
		/// this list.
		/// </summary>
		public bool MoveChildNodeToPreviousSibling(DisplayImportTemplateNode nodeToMove)
		{
			if (nodeToMove == null || !CanHaveChildren) return false;

			DisplayImportTemplateNode sibling = nodeToMove.FindPreviousSiblingNode();
			if (sibling == null || !sibling.CanHaveChildren) return false;

			bool moved = false;
			if (Children.Remove(nodeToMove))
			{
				nodeToMove.Parent = sibling;
				sibling.Children.Add(nodeToMove);
				moved = true;
			}
			return moved;
		}
		public bool MoveChildNodeUpOrDown(DisplayImportTemplateNode nodeToMove, bool moveUp)
		{
			if (nodeToMove == null || !CanHaveChildren) return false;

			bool moved = false;

			// With three children, moving up accepts indexes 1 and 2, and moving down accepts 0
			// and 1. A node that is not found (-1) is always refused.
			int minIndex = moveUp ? 1 : 0;
			int maxIndex = moveUp ? Children.Count : Children.Count - 1;
			int currentChildIndex = Children.IndexOf(nodeToMove);
			if (currentChildIndex >= minIndex && currentChildIndex < maxIndex)
			{
				int moveToIndex = moveUp ? currentChildIndex - 1 : currentChildIndex + 1;
				Children.Move(currentChildIndex, moveToIndex);
				moved = true;
			}

			return moved;
		}

		private static bool GetNodeState(DisplayImportTemplateNode itself)
		{
			if (itself._ignoreChildren || itself.Children.Count == 0)
			{
				return itself.ImportTemplateNode.IsSelected;
			}
			return itself.Children.Any(childNode => GetNodeState(childNode));
		}

		private void ChangeChildrenNodeState(EntityCollection<DisplayImportTemplateNode> children, bool check)
		{
			foreach (var child in children)
			{
				// Each child's setter cascades further down in turn.
				child.IsTicked = check;
			}
		}
	}
}
