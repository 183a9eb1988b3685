/*
 * Code-behind for a WPF selection window whose view model Unity injects through a property that
 * stores it in the DataContext, where the XAML bindings read it.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for PermissionSelectionListView.xaml
    /// </summary>
    public partial class PermissionSelectionListView : Window
    {
        #region Constructor
        public PermissionSelectionListView()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the VM through the data context
        /// </summary>
        [Unity.Dependency]
        public PermissionSelectionListViewModel ViewModel
        {
            get
            {
                // The direct cast throws InvalidCastException if the DataContext holds another
                // type, where an as cast would give null.
                return (PermissionSelectionListViewModel)this.DataContext;
            }

            set
            {
                // Skipping the assignment of the same instance keeps DataContextChanged from being
                // raised again.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
        #endregion
    }
}
