/*
 * Code-behind for a WPF user control whose only logic, besides loading its XAML, puts keyboard
 * focus in the search text box with its current text selected.
 */
using System.Windows.Controls;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.Reporting;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Core.ComposerElements;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.Resources.IncludeCatalog;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for FindUC.xaml
    /// </summary>
    public partial class FindUC : UserControl
    {
        public FindUC()
        {
            InitializeComponent();
        }

        public void FocusOnFind()
        {
            // A disabled box is skipped, so the call does nothing; selecting before focusing means
            // the next typed text replaces the old search string.
            if (_searchStringTextBox.IsEnabled == true)
            {
                _searchStringTextBox.SelectAll();
                _searchStringTextBox.Focus();
            }
        }
    }
}
