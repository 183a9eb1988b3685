/*
 * A WPF tab registered under three FusionInjection names, whose RateGroupsViewModel is
 * property-injected as its DataContext. On Loaded it shows or collapses the work-unit column
 * according to the view model's DisplayWorkUnitRate.
 */
using System.Windows;
using System.Windows.Controls;

using LormeNix.Administration.BusinessEntities;
using LormeNix.Admin.UI.Configuration;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Admin.UI.Views;
using Unity;
using Unity;

namespace LormeNix.Admin.UI.Configuration
{
    /// <summary>
    /// Interaction logic for RateGroupsView.xaml
    /// </summary>
    [FusionInjection(nameof(RateGroupsView))]
    [FusionInjection("DiscountGroups")]
    [FusionInjection("MarkupGroups")]
    public partial class RateGroupsView : TabItem
    {

        public RateGroupsView()
        {

            InitializeComponent();

            this.Loaded += RateGroupsView_Loaded;
        }

        /// <summary>
        /// Unity sets the Dependency property after the constructor runs, so the check waits for
        /// Loaded. It is evaluated again each time Loaded fires.
        /// </summary>
        private void RateGroupsView_Loaded(object sender, RoutedEventArgs e)
        {
            if( ViewModel.DisplayWorkUnitRate )
            {
                _rateGroupWorkUnitColumn.Visibility = Visibility.Visible;
            }
            else
            {
                _rateGroupWorkUnitColumn.Visibility = Visibility.Collapsed;
            }
        }

        [Dependency]
        public RateGroupsViewModel ViewModel
        {
            // The direct cast throws when the DataContext holds another type. It yields null when
            // the DataContext is unset.
            get { return (RateGroupsViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                    DataContext = value;
            }
        }
    }
}
