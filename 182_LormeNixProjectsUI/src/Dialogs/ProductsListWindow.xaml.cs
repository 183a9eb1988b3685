using System.Windows;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// The facility's products to pick for a transaction. The caller sets the data context (a
    /// <see cref="ProductsListWindowViewModel"/>) and handles the OK button; Cancel closes the
    /// window with no result.
    /// </summary>
    public partial class ProductsListWindow : Window
    {
        public ProductsListWindow()
        {
            InitializeComponent();
        }
    }
}
