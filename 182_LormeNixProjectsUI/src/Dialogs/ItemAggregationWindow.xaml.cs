using System.Windows;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// The aggregation dialog of a structure or set. Unity builds it with its view model (the
    /// caller's overrides give the view model its shell, transaction and parent entity); OK
    /// aggregates the available items and closes it with a true result.
    /// </summary>
    public partial class ItemAggregationWindow : Window
    {
        public ItemAggregationWindow(ItemAggregationViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
        }

        public ItemAggregationViewModel ViewModel
        {
            get => DataContext as ItemAggregationViewModel;
            private set => DataContext = value;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Aggregate();
            DialogResult = true;
        }
    }
}
