using System.Collections;
using System.Collections.Generic;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype for property interfaces driving a tree view experience in the
	/// property grid.  This includes supporting the ability to add and remove items, cut and paste,
	/// copy and expand and selection callbacks.
	/// </summary>
	public interface IDisplayPropertiesTree : IDisplayProperties, IEnumerable<IDisplayProperties>
	{
		/// <summary>
		/// Indicates whether the container can display a check box for activating/deactivating
		/// the object.
		/// </summary>
		bool HasCheckBox { get; }

		/// <summary>
		/// Indicates whether the display must be shown in the property grid.
		/// </summary>
		bool IsChecked { get; set; }

		/// <summary>
		/// Indicates whether the user is requesting the expanded or collapsed
		/// view of the item in the property grid.
		/// </summary>
		bool IsExpanded { get; set; }

		/// <summary>
		/// Indicates whether the container represents a "tree-leaf" or terminal node.
		/// </summary>
		bool IsLeaf { get; }

		/// <summary>
		/// Defines the outline and add/delete actions that may be called on the object.
		/// </summary>
		ObjectActionCollection Actions { get; }

		/// <summary>
		/// Invoked to notify the container a list item has been selected and that container management routines
		/// should be utilized.
		/// </summary>
		void ListItemSelected(IDisplayPropertiesTree container);

		/// <summary>
		/// This is the item added delegate which will serve as a callback to servce the add new command in the
		/// collection active actions.
		/// </summary>
		ItemAddedDelegate ItemAdded { get; set; }

		/// <summary>
		/// This is the item delete delegate which will serve as a callback to serve the delete command in the
		/// collection active actions.
		/// </summary>
		ItemDeletedDelegate ItemDeleted { get; set; }

		/// <summary>
		/// This is the item move delegate which will serve as a callback to serve the cut and paste command in the
		/// collection active actions.
		/// </summary>
		ItemMovedDelegate ItemMoved { get; set; }

		/// <summary>
		/// This delegates purpose is to communicate to clients that the structure name has changed.
		/// This is so the UI tree can be updated when the NameProperty changes.
		/// </summary>
		NameChangedDelegate NameChanged { get; set; }

		/// <summary>
		/// Indicates a call back to the item checked callback function.
		/// </summary>
		ItemCheckedDelegate ItemChecked { get; set; }

		/// <summary>
		/// Indicates a callback to the NodeMouseDouble handler.
		/// </summary>
		ItemDoubleClickedDelegate ItemDoubleClicked { get; set; }

		/// <summary>
		/// Returns the index of the image to display in expanded
		/// collections.
		/// </summary>
		int ImageIndex { get; }
	}
}
