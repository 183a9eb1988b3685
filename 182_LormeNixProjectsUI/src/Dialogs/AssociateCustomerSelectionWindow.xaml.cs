using LormeNix.Administration.BusinessEntities;
using System.Windows;
using Unity;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AssociateCustomerSelectionWindow.xaml
    /// </summary>
    public partial class AssociateCustomerSelectionWindow
    {
        public AssociateCustomerSelectionWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        [Dependency]
        public AssociateCustomerSelectionViewModel ViewModel
        {
            // Returns null rather than throwing while DataContext is unset or holds another type,
            // e.g. before Unity injects the view model.
            get { return DataContext as AssociateCustomerSelectionViewModel; }
            set { DataContext = value; }
        }
    }
}
