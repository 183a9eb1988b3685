/*
 * Code-behind for a WPF control whose view model Unity injects through a [Dependency] property,
 * which stores it as the DataContext so XAML bindings see it; the two focus handlers pass focus
 * changes to that view model.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.ProductServices;
using Unity;
using Unity.Resolution;

namespace LormeNix.Projects.UI.Items.Service
{

    /// <summary>
    /// Interaction logic for TransactionServiceOverview.xaml
    /// </summary>
    public partial class TransactionServiceOverview : UserControl
    {
        public TransactionServiceOverview()
        {
            InitializeComponent();
        }

        [Dependency]
        public TransactionServiceOverviewViewModel ViewModel
        {
            // The explicit cast throws InvalidCastException if DataContext holds another type; a
            // null DataContext yields null.
            get => (TransactionServiceOverviewViewModel)this.DataContext;
            set
            {
                // Assigns only when a different instance arrives, so setting the same view model
                // again leaves DataContext untouched.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        private void ItemDetails_GotFocus(object sender, RoutedEventArgs e)
        {
            // Requires ViewModel to be set first; with a null DataContext this call throws
            // NullReferenceException.
            ViewModel.OnItemDetailsGotFocus();
        }

        private void PricingDetails_GotFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.OnPricingDetailsGotFocus();
        }
    }
}
