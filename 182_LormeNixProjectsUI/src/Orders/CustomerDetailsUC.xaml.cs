/*
 * Code-behind for a WPF user control that loads its markup and exposes its DataContext as a typed
 * view model.
 */
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Orders
{
    /// <summary>
    /// Interaction logic for CustomerDetailsUC.xaml
    /// </summary>
    public partial class CustomerDetailsUC : UserControl
    {
        public CustomerDetailsUC()
        {
            InitializeComponent();
        }

        public CustomerDetailsUCViewModel ViewModel
        {
            // Yields null when no DataContext is set or it holds another type, because 'as' does
            // not throw.
            get { return this.DataContext as CustomerDetailsUCViewModel; }
            set
            {
                if (this.DataContext != value)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
