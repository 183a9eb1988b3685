using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Shared.ItemList
{
    /// <summary>
    /// The view model of the item list tab.
    /// </summary>
    public class ItemListTabViewModel : EmptyViewModel
    {
    }
}
