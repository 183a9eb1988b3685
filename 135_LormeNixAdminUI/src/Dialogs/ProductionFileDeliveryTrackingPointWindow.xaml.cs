using System.Windows;

using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ProductionFileDeliveryTrackingPointWindow.xaml
    /// </summary>
    public partial class ProductionFileDeliveryTrackingPointWindow : Window
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductionFileDeliveryTrackingPointWindow"/> class.
        /// </summary>
        public ProductionFileDeliveryTrackingPointWindow()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>Gets or sets the <see cref="ProductionFileDeliveryTrackingPointViewModel" /> for this window.</summary>
        [Dependency]
        public ProductionFileDeliveryTrackingPointViewModel ViewModel
        {
            // Throws InvalidCastException if DataContext holds another type, and returns null
            // until a view model is assigned.
            get { return (ProductionFileDeliveryTrackingPointViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                {
                    // Unity sets this through property injection after the constructor runs, and
                    // child controls inherit this DataContext for their bindings.
                    DataContext = value;
                }
            }
        }
    }
}
