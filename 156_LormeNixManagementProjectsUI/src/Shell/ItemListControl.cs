using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Management.Projects.UI.Shell
{
    /// <summary>
    /// The item list window of the projects shell. Its markup is not among the part's files: this view lists the
    /// items of the shell's item service (ItemService.Items of the shell's view model), one row each, read only.
    /// </summary>
    public class ItemListControl : UserControl
    {
        public ItemListControl()
        {
            var grid = new DataGrid
            {
                Name = "_itemListGrid",
                IsReadOnly = true,
                AutoGenerateColumns = true,
                CanUserAddRows = false,
                CanUserDeleteRows = false,
            };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ItemService.Items"));
            Content = grid;
        }
    }
}
