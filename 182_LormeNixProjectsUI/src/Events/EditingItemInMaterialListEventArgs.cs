/*
 * Wraps the AddedItemModel being edited; it is set once in the constructor, stored as given even
 * when null, and exposed read-only through EditItem.
 */
using System;
using LormeNix.Projects.UI.Items;
using LormeNix.Projects.UI.Items.UserControls;

namespace LormeNix.Projects.UI.Events
{
    public class EditingItemInMaterialListEventArgs : EventArgs
    {
        AddedItemModel _editItem;
        public AddedItemModel EditItem
        {
            get { return _editItem; }
        }
        public EditingItemInMaterialListEventArgs(AddedItemModel editItem)
        {
            _editItem = editItem;
        }
    }
}
