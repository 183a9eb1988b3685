/*
 * A tab bound to an injected FacilityOverviewViewModel that puts keyboard focus on the name text
 * box once loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig
{
    using Foundation.UI.Attributes;

    [FusionInjection("FacilityOverview")]
    public partial class FacilityOverview : TabItem
    {
        public FacilityOverview()
        {
            InitializeComponent();
        }

        private void _facilityOverview_Loaded(object sender, RoutedEventArgs e)
        {
            _nameTextBox.Focus();
        }

        [Dependency]
        public FacilityOverviewViewModel ViewModel
        {
            // Yields null when the data context is unset or of another type, because the as cast
            // does not throw.
            get { return DataContext as FacilityOverviewViewModel; }
            set
            {
                if(value != DataContext)
                    DataContext = value;
            }
        }
    }
}
