using System.Windows;
using Unity;
using LormeNix.Foundation.Units;
using LormeNix.Common.SavableOptions.ModelEntry;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportTrussRemovalWarning.xaml
    /// </summary>
    public partial class ImportTrussRemovalWarning : Window
    {
        /// <summary>
        /// View model for ImportTrussRemovalWarning
        /// </summary>
        private ImportTrussRemovalViewModel _viewModel;

        /// <summary>
        /// Creates a new instance of the ImportTrussRemovalWarning class.
        /// </summary>
        public ImportTrussRemovalWarning()
        {
            // Unity injects ViewModel only after this runs, leaving DataContext unset until then.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model for this object.
        /// </summary>
        [Dependency]
        public ImportTrussRemovalViewModel ViewModel
        {
            get
            {
                // Reads the field, not DataContext, so outside DataContext changes don't show
                // here.
                return _viewModel;
            }
            set
            {
                if (value != _viewModel)
                {
                    _viewModel = value;
                    // Kept in step with the field; a null value clears both.
                    DataContext = value;
                }
            }
        }
    }
}
