/*
 * WPF view code-behind that gets its view model through Unity property injection, keeps it as the
 * DataContext, and turns focus events from its two detail areas into view model calls. Focus in
 * the item details area counts as pricing focus when the material cost category combo box receives
 * it.
 */
#region Using

using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Unity;

#endregion //End Using

namespace LormeNix.Projects.UI.Items
{
    /// <summary>
    /// Interaction logic for IndividualAndCompositeItemOverview.xaml
    /// </summary>
    public partial class IndividualAndCompositeItemOverview
    {
        #region Public Methods

        public IndividualAndCompositeItemOverview()
        {
            InitializeComponent();
        }

        #endregion //End Public Methods

        #region Properties

        /// <summary>
        /// Unity sets this after construction. The getter casts DataContext, so it returns null
        /// until the injection has run.
        /// </summary>
        [Dependency]
        public IndividualAndCompositeItemOverviewViewModel ViewModel
        {
            get => (IndividualAndCompositeItemOverviewViewModel)DataContext;
            set
            {
                // Assigns only when a different instance is given.
                if(value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion //End Properties

        #region Event Handlers

        private void ItemDetails_GotFocus(object sender, RoutedEventArgs e)
        {
            if(e.Source is Control element)
            {
                // GotFocus is routed, so e.Source is the control that actually took focus. For
                // this combo box the return stops the item details notification from also firing.
                if(element == _matCostCatComboBox)
                {
                    ViewModel.OnPricingDetailsGotFocus();
                    return;
                }
            }
            ViewModel.OnItemDetailsGotFocus();
        }

        private void PricingDetails_GotFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.OnPricingDetailsGotFocus();
        }
        #endregion //End Event Handlers
    }
}
