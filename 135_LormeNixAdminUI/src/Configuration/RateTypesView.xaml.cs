namespace LormeNix.Admin.UI.Configuration
{
    using LormeNix.Foundation.UI.Attributes;
    using System.Windows;
    using System.Windows.Controls;
    using Unity;

    /// <summary>
    /// Interaction logic for RateTypesView.xaml
    /// </summary>
    [FusionInjection("RateTypesView", 0)]
    [FusionInjection("DiscountGroups", 1)]
    [FusionInjection("MarkupGroups", 1)]
    public partial class RateTypesView : TabItem
    {
        /// <summary>
        /// Instantiates a new instance of <see cref="RateTypesView"/>.
        /// </summary>
        public RateTypesView()
        {
            this.InitializeComponent();
            this.Loaded += RateTypesView_Loaded;
        }

        /// <summary>
        /// Determines whether to show or hid the work units
        /// </summary>
        private void RateTypesView_Loaded(object sender, RoutedEventArgs e)
        {
            // The column visibility is set once at load from a value fixed when the view model was
            // constructed, so both grids always agree.
            if (ViewModel.DisplayWorkUnitRate)
            {
                _rateGroupWorkUnitColumn.Visibility = Visibility.Visible;
                _rateTypeWorkUnitColumn.Visibility = Visibility.Visible;
            }
            else
            {
                _rateGroupWorkUnitColumn.Visibility = Visibility.Collapsed;
                _rateTypeWorkUnitColumn.Visibility = Visibility.Collapsed;
            }
        }

        #region Dependency Injection

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        [Dependency]
        public RateTypesViewModel ViewModel
        {
            get
            {
                // The view model is the DataContext. Getting it before Unity injects it gives
                // null, and the Loaded handler above would then throw.
                return (RateTypesViewModel)this.DataContext;
            }

            set
            {
                // DataContext is reassigned only when it actually changes, which avoids rebinding
                // the whole view when the same instance is injected again.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        #endregion
    }
}
