/*
 * Wraps the AddedItemModel to remove from the material list; it is set once in the constructor and
 * exposed read-only through RemoveItem.
 */
using System;
using LormeNix.Projects.UI.Items;
using LormeNix.Projects.UI.Items.UserControls;

namespace LormeNix.Projects.UI.Events
{
    public class RemoveItemInMaterialListEventArgs :EventArgs
    { 
        AddedItemModel _removeItem;
        public AddedItemModel RemoveItem
        {
            get { return _removeItem; }
        } public RemoveItemInMaterialListEventArgs(AddedItemModel removeItem)
        {
            _removeItem = removeItem;
        }
    }
}
