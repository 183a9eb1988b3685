using System.Windows;
using Unity;
using LormeNix.Foundation.Units;
using LormeNix.Common.SavableOptions.ModelEntry;

namespace LormeNix.Projects.UI.Dialogs {
    /// <summary>
    /// Interaction logic for ImportTrussOptionsWindow.xaml
    /// </summary>
    public partial class ImportTrussOptionsWindow : Window {
        /// <summary>
        /// View model for ImportTrussOptionsWindow
        /// </summary>
        private ImportTrussOptionsViewModel _viewModel;

        /// <summary>
        /// Creates a new instance of the ImportTrussOptionsWindow class.
        /// </summary>
        public ImportTrussOptionsWindow() {
            // Runs before Unity property injection, so the window starts without a DataContext.
            InitializeComponent();
        }

        /// <summary>
        /// Gets and sets the view model for this object.
        /// </summary>
        [Dependency]
        public ImportTrussOptionsViewModel ViewModel {
            get
            {
                // Returns the field, which can differ from DataContext if DataContext is replaced
                // elsewhere.
                return _viewModel;
            }
            set {
                // Field and DataContext change together; passing null clears both.
                if (value != _viewModel) {
                    _viewModel = value;
                    DataContext = value;
                }
            }
        }
    }
}
