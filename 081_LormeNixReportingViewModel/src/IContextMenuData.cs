/*
 * Exposes a view model's context menu entries as an observable list.
 */
namespace LormeNix.Reporting.ViewModel
{
    using System.Collections.ObjectModel;

    public interface IContextMenuData
    {
        ObservableCollection<ContextMenuItem> Items { get; }
    }
}
