/*
 * Hosts the order transaction pricing tab, whose view model Unity injects into the DataContext.
 * Layout customizations are loaded on the first Loaded event and saved on the first Unloaded
 * event. Each handler detaches itself, so each step runs at most once per instance.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.UI.Services;
using Unity;

namespace LormeNix.Projects.UI.Orders
{
    /// <summary>
    /// Interaction logic for OrderTransactionPricingTab.xaml
    /// </summary>
    public partial class OrderTransactionPricingTab : UserControl
    {
        private readonly CustomizationControlService _customizationControlService;

        public OrderTransactionPricingTab()
        {
            InitializeComponent();

            _customizationControlService = new CustomizationControlService(this);
            
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        [Dependency]
        public OrderTransactionPricingTabViewModel ViewModel
        {
            // Returns null whenever DataContext holds any other type.
            get => DataContext as OrderTransactionPricingTabViewModel;
            set => DataContext = value;
        }

        private void PricingOverview_GotFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.OnPricingOverviewGotFocus();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded again when the tab re-enters the visual tree, so unsubscribing
            // stops reloading.
            Loaded -= OnLoaded;
            _customizationControlService.LoadCustomizations();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
            _customizationControlService.SaveCustomizations();
        }
    }
}
