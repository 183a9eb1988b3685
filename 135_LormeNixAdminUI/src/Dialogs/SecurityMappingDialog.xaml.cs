/*
 * Hosts the security mapping dialog, with Unity injecting its view model through ViewModel, which
 * stores it as the window's DataContext. Whenever the grid's data context changes, that context is
 * copied onto each grid column.
 */
using LormeNix.Foundation.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for SecurityMappingDialog.xaml
    /// </summary>
    public partial class SecurityMappingDialog : Window
    {
        public SecurityMappingDialog()
        {
            InitializeComponent();

            _dataGrid.DataContextChanged += _dataGrid_DataContextChanged;
        }

        private void _dataGrid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is DataGrid grid)
            {
                foreach (var column in grid.Columns)
                {
                    // DataGrid columns are not in the visual tree and do not inherit DataContext,
                    // so bindings declared on a column need it set here.
                    column.SetValue(DataContextProperty, e.NewValue);
                }
            }
        }

        [Dependency]
        public SecurityMappingDialogViewModel ViewModel
        {
            get { return DataContext as SecurityMappingDialogViewModel; }
            set { if (DataContext != value) DataContext = value; }
        }
    }
}
