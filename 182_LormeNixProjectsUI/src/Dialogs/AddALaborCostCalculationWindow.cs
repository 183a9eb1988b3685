namespace LormeNix.Projects.UI.Dialogs
{
    using System.Windows;
    using System.Windows.Controls;

    using Unity;

    /// <summary>
    /// Interaction logic for AddALaborCostCalculationWindow.xaml
    /// </summary>
    public partial class AddALaborCostCalculationWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddALaborCostCalculationWindow" /> class.
        /// </summary>
        public AddALaborCostCalculationWindow()
        {
            // Unity injects ViewModel only after this constructor returns, so DataContext is still
            // unset while the XAML loads.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model for the dialog.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        [Dependency]
        public AddALaborCostCalculationViewModel ViewModel
        {
            get
            {
                // The view model is kept only in DataContext so bindings see it; any other
                // non-null DataContext makes this cast throw.
                return (AddALaborCostCalculationViewModel)this.DataContext;
            }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
