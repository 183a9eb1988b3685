/*
 * Hosts the structures pricing tab: Unity injects its view model through ViewModel, which keeps it
 * as the DataContext, and focus on the pricing overview is passed to it.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Structures
{
    public partial class StructuresPricingTab : UserControl
    {
        public StructuresPricingTab()
        {
            InitializeComponent();
        }

        [Dependency]
        public StructuresPricingTabViewModel ViewModel
        {
            get => (StructuresPricingTabViewModel)DataContext;
            set => DataContext = value;
        }

        private void PricingOverview_GotFocus(object sender, RoutedEventArgs e)
        {
            // Relies on the view model having been injected; with a null DataContext this call
            // throws.
            ViewModel.OnPricingOverviewGotFocus();
        }
    }
}
