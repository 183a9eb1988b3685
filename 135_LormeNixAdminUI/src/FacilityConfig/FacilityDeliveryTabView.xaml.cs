/*
 * Tab item whose ViewModel property exposes its DataContext as a FacilityDeliveryTabViewModel.
 */
using LormeNix.Admin.UI.Properties;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Reporting.ReportEngine;

using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig
{
    /// <summary>
    /// Interaction logic for FacilityDeliveryTabView.xaml
    /// </summary>
    [FusionInjection("FacilityDelivery", 0)]
    public partial class FacilityDeliveryTabView : TabItem
    {
        #region Constructor
        public FacilityDeliveryTabView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this property through its Dependency attribute when it builds up the view.
        /// </summary>
        [Dependency]
        public FacilityDeliveryTabViewModel ViewModel
        {
            get
            {
                // Throws InvalidCastException if the DataContext holds another type.
                return (FacilityDeliveryTabViewModel)DataContext;
            }
            set
            {
                // Skips the assignment when the same instance is already set.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
        #endregion

    }
}
