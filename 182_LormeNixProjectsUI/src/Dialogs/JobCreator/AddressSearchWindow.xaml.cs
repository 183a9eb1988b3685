using System.Windows;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// Interaction logic for AddressSearchWindow.xaml
    /// </summary>
    public partial class AddressSearchWindow : Window
    {
        #region Constructor

        /// <summary>
        /// Constructor for AddressSearchWindow
        /// </summary>
        public AddressSearchWindow(AddressSearchViewModel viewModel)
        {
            InitializeComponent();

            // The DataContext is set after InitializeComponent, so bindings resolve once against
            // the supplied view model.
            DataContext = viewModel;
        }
        #endregion
    }
}
