/*
 * Builds and edits an in-memory tree of application-category nodes over category handles, with
 * change notifications for binding. CreateTree takes the handles whose Parent is empty as roots,
 * and each node's constructor then recursively collects its children from the full set by matching
 * Parent against its own Id. Name, Description and IsUserDefined write straight through to the
 * shared handle, while selection, enablement and expansion exist only on the node. MoveNode
 * rewires both the handle's Parent id and the in-memory child lists, and SortNodes keeps sibling
 * lists in name order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class ApplicationCategoryNode : HandleBase
	{
		private readonly ApplicationCategoryHandle _handle;
		private ApplicationCategoryNode _parent;
		private readonly List<ApplicationCategoryNode> _children;
		private bool _isSelected;
		private bool _isEnabled;
		private bool _isExpanded;

		public ApplicationCategoryHandle Handle { get { return _handle; } }
		public ApplicationCategoryNode Parent { get { return _parent; } }
		public IEnumerable<ApplicationCategoryNode> Children { get { return _children; } }
		public Guid Id { get { return _handle.Id; } }
		public string Name
		{
			get { return _handle.Name; }
			set
			{
				// Null becomes empty and surrounding whitespace is trimmed before comparing, so
				// setting " Steel " when the name is already "Steel" raises no change.
				var name = value?.Trim() ?? string.Empty;
				if (name != _handle.Name)
				{
					_handle.Name = name;
					OnPropertyChanged("Name");
				}
			}
		}
		public string Description
		{
			get { return _handle.Description; }
			set
			{
				if (value != _handle.Description)
				{
					_handle.Description = value;
					OnPropertyChanged("Description");
				}
			}
		}
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (value != _isSelected)
				{
					_isSelected = value;
					OnPropertyChanged("IsSelected");
				}
			}
		}
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				if (value != _isEnabled)
				{
					_isEnabled = value;
					OnPropertyChanged("IsEnabled");
				}
			}
		}
		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				if (value != _isExpanded)
				{
					// Collapsing is always allowed, but a node with no children cannot be
					// expanded; such a request is ignored and raises no notification.
					if (!value || _children.Count > 0)
					{
						_isExpanded = value;
						OnPropertyChanged("IsExpanded");
					}
				}
			}
		}
		public bool IsUserDefined
		{
			get { return _handle.IsUserDefined; }
			set
			{
				if (_handle.IsUserDefined != value)
				{
					_handle.IsUserDefined = value;
					OnPropertyChanged("IsUserDefined");
				}
			}
		}
		/// <summary>
		/// Reads the Parent id stored on the handle, not the _parent field.
		/// </summary>
		public bool HasParent { get { return _handle.Parent != Guid.Empty; } }

		private ApplicationCategoryNode(ApplicationCategoryHandle handle, ApplicationCategoryNode parent, HashSet<ApplicationCategoryHandle> appCats)
		{
			_handle = handle;
			_parent = parent;

			_children = new List<ApplicationCategoryNode>();

			// Every node scans the whole shared set for handles whose Parent equals its Id, so the
			// recursion builds the full subtree below each root.
			foreach (var appCat in appCats.Where(appCat => appCat.Parent == _handle.Id).OrderBy(appCat => appCat.Name))
			{
				_children.Add(new ApplicationCategoryNode(appCat, this, appCats));
			}
			// Re-sorting with SortNodes puts empty names last, the same order MoveNode keeps.
			SortNodes(_children);
		}
		static public IEnumerable<ApplicationCategoryNode> CreateTree(IEnumerable<ApplicationCategoryHandle> applicationCategoryCollection)
		{
			var appCats = new HashSet<ApplicationCategoryHandle>(applicationCategoryCollection);

			// The query is deferred, so each enumeration of the result builds a fresh set of node
			// objects.
			return from appCat in applicationCategoryCollection
					where appCat.Parent == Guid.Empty
					select new ApplicationCategoryNode(appCat, null, appCats);
		}
		/// <summary>
		/// Depth-first search of this node and its descendants; returns null when the id is not in
		/// this subtree.
		/// </summary>
		public ApplicationCategoryNode FindApplicationCategoryNode(Guid id)
		{
			if (_handle.Id == id)
			{
				return this;
			}

			foreach (var node in _children)
			{
				var appCatNode = node.FindApplicationCategoryNode(id);
				if (appCatNode != null)
				{
					return appCatNode;
				}
			}
			return null;
		}
		static public void MoveNode(List<ApplicationCategoryNode> rootNodes, ApplicationCategoryNode nodeToMove, Guid idParentDst)
		{
			// An empty list also raises ArgumentNullException, not only null.
			if (rootNodes == null || rootNodes.Any() == false)
			{
				throw new ArgumentNullException("rootNodes");
			}
			if (nodeToMove == null)
			{
				throw new ArgumentNullException("nodeToMove");
			}

			var selectedAppCat = nodeToMove.Handle;
			// A request to move a node under itself is ignored.
			if (selectedAppCat.Id == idParentDst)
			{
				return;
			}

			// remove node from source
			if (selectedAppCat.Parent != Guid.Empty)
			{
				// The old parent is looked up only in rootNodes, so it must be one of those nodes;
				// First throws InvalidOperationException when none matches. Remove matches by
				// Equals, which compares handle Ids.
				var parentOld = rootNodes.First(parentOld1 => parentOld1.Id == selectedAppCat.Parent);
				parentOld._children.Remove(nodeToMove);
			}
			else
			{
				rootNodes.Remove(nodeToMove);
			}

			// add node to destination
			selectedAppCat.Parent = idParentDst;

			if (idParentDst != Guid.Empty)
			{
				// As with the source, the destination parent must be in rootNodes, or First
				// throws.
				var parentDst = rootNodes.First(parentDst1 => parentDst1.Id == idParentDst);
				nodeToMove._parent = parentDst;
				parentDst._children.Add(nodeToMove);
				SortNodes(parentDst._children);
				// Written to the field, so the children check in the IsExpanded setter is bypassed
				// and no IsExpanded change is raised.
				parentDst._isExpanded = true;
			}
			else
			{
				nodeToMove._parent = null;
				rootNodes.Add(nodeToMove);
				SortNodes(rootNodes);
			}
		}
		static public void SortNodes(List<ApplicationCategoryNode> nodes)
		{
			// Empty names sort after all others; two empty names compare equal. Non-empty names
			// use culture-sensitive string.Compare.
			nodes.Sort((a, b) => a.Name == string.Empty ? (b.Name == string.Empty ? 0 : 1) : b.Name == string.Empty ? -1 : string.Compare(a.Name, b.Name));
		}

		/// <summary>
		/// Equality and hashing depend only on the handle Id, so two nodes for the same category
		/// compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			var node = obj as ApplicationCategoryNode;

			return node != null && _handle.Id.Equals(node._handle.Id);
		}
		public override int GetHashCode()
		{
			return _handle.Id.GetHashCode();
		}
		public override string ToString()
		{
			return Name;
		}
	}
}
