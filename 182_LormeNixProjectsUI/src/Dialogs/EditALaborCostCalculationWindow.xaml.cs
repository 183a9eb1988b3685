using System.Windows;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// The edit dialog of an item's labour cost breakdown (its unit cost and work units). Unity
    /// builds it with its view model; the caller initializes the view model with the breakdown and
    /// reads the changed values after an OK.
    /// </summary>
    public partial class EditALaborCostCalculationWindow : Window
    {
        public EditALaborCostCalculationWindow(EditALaborCostCalculationViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
        }

        public EditALaborCostCalculationViewModel ViewModel
        {
            get => DataContext as EditALaborCostCalculationViewModel;
            private set => DataContext = value;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
