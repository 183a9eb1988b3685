using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Items {
    public partial class ComponentItemOverview : UserControl {

        public ComponentItemOverview() {
            InitializeComponent();
        }

        [Dependency]
        public ComponentItemOverviewViewModel ViewModel {
            get {
                return (ComponentItemOverviewViewModel)this.DataContext;
            }
            set {
                if (!ReferenceEquals(value, this.DataContext)) {
                    this.DataContext = value;
                }
            }
        }

        private void ItemDetails_GotFocus(object sender, RoutedEventArgs e) {
            ViewModel.OnItemDetailsGotFocus();
        }

        private void PricingDetails_GotFocus(object sender, RoutedEventArgs e) {
            ViewModel.OnPricingDetailsGotFocus();
        }
    }
}
