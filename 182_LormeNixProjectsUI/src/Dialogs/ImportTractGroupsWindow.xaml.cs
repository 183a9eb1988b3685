using System.Windows;
using LormeNix.Common.SavableOptions;
using LormeNix.ProjectManagement.BusinessEntities;
using Unity;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportTractGroupsWindow.xaml
    /// </summary>
    public partial class ImportTractGroupsWindow : Window
    {
        /// <summary>
        /// Creates a new instance of the ImportTractGroupsWindow class.
        /// </summary>
        public ImportTractGroupsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets and sets the view model for this object.
        /// </summary>
        [Dependency]
        public ImportTractGroupsViewModel ViewModel
        {
            get
            {
                // Read through DataContext, so null is returned whenever DataContext holds
                // anything other than an ImportTractGroupsViewModel.
                return DataContext as ImportTractGroupsViewModel;
            }
            set
            {
                // Unity sets this after the constructor; the check skips reassigning an identical
                // DataContext.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
