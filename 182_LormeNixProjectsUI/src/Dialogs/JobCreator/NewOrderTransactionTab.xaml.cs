/*
 * A WPF tab whose view model arrives through Unity property injection on ViewModel; the setter
 * subscribes to the view model's purchase-order refresh request and makes it the DataContext. On
 * its first Loaded event the tab reloads site address information when
 * RefreshSiteAddressInformationAfterLoad is set. Orientation elements re-read their Visibility
 * bindings once loaded.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Projects.UI.Shared;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// NewOrderTransactionTab
    /// </summary>
    public partial class NewOrderTransactionTab : UserControl
    {
        public NewOrderTransactionTab()
        {
            InitializeComponent();
            Loaded += NewOrderTransactionTab_Loaded;
        }

        [Dependency]
        public NewOrderTransactionTabViewModel ViewModel
        {
            get
            {
                return DataContext as NewOrderTransactionTabViewModel;
            }
            set
            {
                // Lets the view model ask for the purchase-order text box's current text to be
                // pushed into its bound source.
                value.RequestPurchaseOrderRefresh += (x, y) => RefreshPurchaseOrderNumberBinding();
                DataContext = value;
            }
        }

        public bool RefreshSiteAddressInformationAfterLoad { get; set; }

        private void NewOrderTransactionTab_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooking keeps the site-address reload to the first load, not every re-entry into
            // the visual tree.
            Loaded -= NewOrderTransactionTab_Loaded;
            if (RefreshSiteAddressInformationAfterLoad)
            {
                _siteInformation.LoadSiteAddressInformation();
            }
        }

        private void RefreshPurchaseOrderNumberBinding()
        {
            _otPurchaseOrderTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// UpdateTarget re-reads Visibility from the bound source once the element exists.
        /// </summary>
        private void OrientationUC_Loaded(object sender, RoutedEventArgs e)
        {
            ((OrientationUC)sender).GetBindingExpression(UIElement.VisibilityProperty).UpdateTarget();
        }

        private void OTOrientationTextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            ((TextBlock)sender).GetBindingExpression(UIElement.VisibilityProperty).UpdateTarget();
        }
    }
}
