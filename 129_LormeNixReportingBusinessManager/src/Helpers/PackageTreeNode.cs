using LormeNix.Infrastructure.PackageComponent;
using System.Collections.Generic;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	/// <summary>
	/// Class that represents a node in the package dependancy tree.
	/// </summary>
	public class PackageTreeNode
	{
		private PackageItemWrapper _itemWrapper;
		private PackageTreeNode _parentTreeNode;
		private List<PackageTreeNode> _dependancies;
		/// <summary>
		/// Defaults to false, so a node counts as invalid for import until someone sets this flag.
		/// </summary>
		private bool _areDependanciesValid;

		/// <summary>
		/// Public default constructor
		/// </summary>
		/// <param name="itemWrapper">The node's item wrapper.</param>
		public PackageTreeNode(PackageItemWrapper itemWrapper)
		{
			_itemWrapper = itemWrapper;
			_dependancies = new List<PackageTreeNode>();
		}

		/// <summary>
		/// Gets the parent treenode of the current treenode.
		/// </summary>
		public PackageTreeNode ParentTreeNode
		{
			get { return _parentTreeNode; }
			private set { _parentTreeNode = value; }
		}

		/// <summary>
		/// Gets the list of dependant treenodes of the current treenode.
		/// </summary>
		public List<PackageTreeNode> Dependancies
		{
			get { return _dependancies; }
		}

		/// <summary>
		/// Gets the current treenode's item wrapper.
		/// </summary>
		public PackageItemWrapper ItemWrapper
		{
			get { return _itemWrapper; }
		}

		/// <summary>
		/// Gets or sets a flag which gets or sets the current treenode's dependancy validity flag.
		/// </summary>
		public bool AreDependanciesValid
		{
			get
			{
				return _areDependanciesValid;
			}
			set
			{
				_areDependanciesValid = value;
			}
		}

		/// <summary>
		/// Adds a new dependant/child treenode for the current treenode.
		/// </summary>
		/// <param name="childNode">The treenode that will be added as a dependant/child of the current treenode.</param>
		public void AddDependancy(PackageTreeNode childNode)
		{
			// Setting the parent before adding keeps GetParentItemWrapper correct for the child.
			// The node is not removed from any earlier parent's list, so adding one node under two
			// parents leaves it in both lists with only the last parent recorded.
			childNode.ParentTreeNode = this;
			this._dependancies.Add(childNode);

			// The do-not-overwrite check on the child runs only after its parent is linked, so
			// anything it reads through the parent is already in place.
			childNode.ItemWrapper.CheckDoNotOverwriteProperty();
		}

		/// <summary>
		/// Gets the item wrapper of the current treenode's parent treenode.
		/// </summary>
		/// <returns></returns>
		public PackageItemWrapper GetParentItemWrapper()
		{
			return this._parentTreeNode != null ? this._parentTreeNode.ItemWrapper : null;
		}

		/// <summary>
		/// Function that determines if the current tree branch is valid for import.
		/// </summary>
		/// <returns>bool indcating if the current tree branch is valid for import.</returns>
		/// <remarks>
		/// The current branch is valid if: 
		///		- The _doNotWrite flag is not set on the node.
		///		- This node and all children must be valid.
		///	</remarks>
		public bool IsBranchValid()
		{
			// && binds tighter than ||, so a node that will not be imported is always valid,
			// whatever its dependencies or status. Otherwise it needs both the dependency flag and
			// no Invalid bit. Child nodes are not walked here; AreDependanciesValid has to be set
			// by the caller beforehand.
			return !this._itemWrapper.WillBeImported || this.AreDependanciesValid && !this._itemWrapper.ImportStatus.HasFlag(ImportStatus.Invalid);
		}
	}
}
