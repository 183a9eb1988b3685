/*
 * Extends the single-list grid style with tree selection state (the selected item and its parent),
 * display flags and a set of object actions. UpdateSelectedItemsByID copies another grid's
 * selection by finding an item in this grid's Properties that IAssociatedInfo.IsLikeInfo reports
 * as like it. The private search walks the tree depth-first. When there is no source or no match,
 * the selection falls back to the last node of the groups.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.DisplayProperties
{
	/// <summary>
    /// This is a complex PropertyGridStyle that has a list and a tree view of objects, renders a custom header unless told not to, and allows the programmer to customize the header if they use the header Curly Brace DisplayProperties to manipulate it
	/// </summary>   
    [Serializable]
	public class PropertyGridComplexListStyle : PropertyGridSingleListStyle
	{
		#region Public Properties
		/// <summary>
		/// Created with the instance and exposed read-only, so callers fill this same collection.
		/// </summary>
		private ObjectActionCollection actions = new ObjectActionCollection();

		/// <summary>
		/// Set by the ID matching below, together with ParentItemSelectedInTree.
		/// </summary>
		public DisplayPropertiesBase ItemSelectedInTree
		{
			get { return itemSelectedInTree; }
			set { itemSelectedInTree = value; }
		}
		public GridObjectSet GridSet
		{
			get { return gridSet; }
			set { gridSet = value; }
		}
        public DisplayPropertiesBase ParentItemSelectedInTree
        {
            get { return parentItemSelectedInTree; }
            set { parentItemSelectedInTree = value; }
        }
		public bool SupportDynamicIcons
		{
			get { return dynamicIcons; }
			set { dynamicIcons = value; }
		}
		public bool DynamicStyle_HideRootNode
		{
			get { return hideRootNode; }
			set { hideRootNode = value; }
		}
		public bool DynamicStyle_HighlightEmphasizedNodes
		{
			get { return highlightEmphasizedNodes; }
			set { highlightEmphasizedNodes = value; }
		}

		public ObjectActionCollection Actions
		{
			get { return actions; }
		}
		#endregion
		#region Protected Members
		private DisplayPropertiesBase itemSelectedInTree;
		private GridObjectSet gridSet;
        private DisplayPropertiesBase parentItemSelectedInTree;
        private bool dynamicIcons;
		private bool hideRootNode;
		private bool highlightEmphasizedNodes;
		#endregion
		#region Public Constructors
        public PropertyGridComplexListStyle(String captionText, DisplayPropertiesBase props, String listName) : base(captionText, props, listName)
        {
        }

        public PropertyGridComplexListStyle(String captionText, DisplayPropertiesBase props, String listName, IPropertyGridController controller)
            : base(captionText, props, listName, controller)
        {}
		#endregion
		#region Public Methods
        /// <summary>
        /// Returns false only when the source's selected item is not IAssociatedInfo, and in that
        /// case leaves the selection untouched.
        /// </summary>
        public bool UpdateSelectedItemsByID(PropertyGridComplexListStyle sourceGrid)
        {
            if (sourceGrid != null)
            {
                var otherSelectedObject = sourceGrid.ItemSelectedInTree as IAssociatedInfo;
                if (otherSelectedObject != null)
                {
                    foreach (DisplayPropertiesBase list in Properties)
                    {
                        if (UpdateSelectedItemsBasedOnChildID(list, otherSelectedObject, true))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            // Fallback after a null source or no match: the loops leave the parent on the last
            // group and the item on the last node of the last group that has any nodes, and report
            // true.
            foreach (DisplayPropertiesBase group in Properties)
            {
                ParentItemSelectedInTree = group;
                foreach (DisplayPropertiesBase node in group)
                {
                    ItemSelectedInTree = node;
                }
            }
            return true;
        }

	    #endregion
        #region Private Members
        /// <summary>
        /// Depth-first and pre-order: each node is tested before its descendants, and those before
        /// the next sibling. The first match wins, and the parent becomes the node's direct
        /// container.
        /// </summary>
        private bool UpdateSelectedItemsBasedOnChildID(DisplayPropertiesBase parentProps,IAssociatedInfo associatedInfoToMatch,bool searchForChildIDRecursively)
        {
            foreach (DisplayPropertiesBase node in parentProps)
            {
                var associatedInfo = node as IAssociatedInfo;
                if (associatedInfo != null && associatedInfo.IsLikeInfo(associatedInfoToMatch))
                {
                    ParentItemSelectedInTree = parentProps;
                    ItemSelectedInTree = node;
                    return true;
                }
                // The recursion passes the flag on, so a false flag searches only direct children.
                if (searchForChildIDRecursively && UpdateSelectedItemsBasedOnChildID(node, associatedInfoToMatch, searchForChildIDRecursively))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
