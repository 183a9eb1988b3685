/*
 * Code-behind for a dialog with a results grid; it records as a string in the grid's Tag whether
 * the grid holds focus.
 */
using System.Windows;

using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for FindResultSetWindow.xaml
    /// </summary>
    public partial class FindResultSetWindow : BaseWindow
    {
        #region Event Handlers (2) 

        private void _resultsDataGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus and LostFocus are bubbling routed events, so focus moving to a cell inside
            // the grid also updates this value.
            _resultsDataGrid.Tag = "Focused";
        }

        private void _resultsDataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            _resultsDataGrid.Tag = "NotFocused";
        }

        #endregion Event Handlers 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="FindResultSetWindow"/> class.
        /// </summary>
        public FindResultSetWindow()
        {
            InitializeComponent();
            // Sets a known starting value so the Tag is never null before the first focus event.
            _resultsDataGrid.Tag = "NotFocused";

            WindowHelper.MakeDialogWindow(this);
        }

        #endregion Constructors 
    }
}
