using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.DesignerModel
{
	/// <summary>
	/// Event data naming the parent item and the items newly added under it.
	/// </summary>
	public class VisualItemsAddedEventArgs : EventArgs
	{
		private VisualDesignItem _parentItem;
		private List<VisualDesignItem> _addedItems;

		#region public constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="added">List of VisualDesignItems added to collection</param>
		public VisualItemsAddedEventArgs(VisualDesignItem parent, IEnumerable<VisualDesignItem> added)
		{
			_parentItem = parent;
			// The list is a copy, so changes to the caller's sequence after the event is raised
			// are not seen here; a null sequence throws.
			_addedItems = new List<VisualDesignItem>(added);
		}

		#endregion

		#region public properties
		public VisualDesignItem ParentItem
		{
			get { return _parentItem; }
		}

		/// <summary>
		/// List of VisualDesignItems added to collection
		/// </summary>
		public IList<VisualDesignItem> AddedItems
		{
			get { return _addedItems; }
		}

		#endregion
	}
}
