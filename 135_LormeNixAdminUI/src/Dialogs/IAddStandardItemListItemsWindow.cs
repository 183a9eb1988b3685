/*
 * Dialog contract for adding standard item list items, with owner, modal display and focus on the
 * material input.
 */
using System.Windows;

namespace LormeNix.Admin.UI.Dialogs
{
    public interface IAddStandardItemListItemsWindow
    {
        AddStandardItemListItemsViewModel ViewModel { get; set; }
        void FocusOnMaterial();

        Window Owner { set; get; }
        bool? ShowDialog();
    }
}
