using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ActiproSoftware.Windows.Media;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Used for showing grid of the dynamic streams
    /// </summary>
    public partial class DynamicStreamsUC : UserControl
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public DynamicStreamsUC()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Command stretches a collapsed paragraph and collapses a stretched one.
        /// </summary>
        private void OnDataGridCellKeyDown(object sender, KeyEventArgs e)
        {
            DataGridCell dataGridCell = sender as DataGridCell;
            if (dataGridCell != null)
            {
                // Left and Right are marked handled even when no toggle button is found, so these
                // keys never move focus between cells.
                if (e.Key == Key.Left || e.Key == Key.Right)
                {
                    // Only the first ToggleButton found under the cell is used. Other toggle
                    // buttons in the cell are ignored.
                    ToggleButton toggleButton = VisualTreeHelperExtended.GetFirstDescendant(dataGridCell, typeof(ToggleButton)) as ToggleButton;
                    if (toggleButton != null)
                    {
                        ICommand toggleButtonCommand = toggleButton.Command;
                        // The command gets a two-element array: the button's CommandParameter,
                        // then true for Left and false for Right.
                        object[] parameters = new object[] { toggleButton.CommandParameter, ((e.Key == Key.Left) ? true : false) };
                        // CanExecute is given the same array that Execute receives.
                        if ((toggleButtonCommand != null) && (toggleButtonCommand.CanExecute(parameters)))
                        {
                            toggleButtonCommand.Execute(parameters);
                        }
                    }
                    // Cancel the KeyDown gesture (since we handled it).
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Activates the grid row when double click in InfoTip area
        /// </summary>
        /// <param name="sender">Sender control.</param>
        /// <param name="e">Mouse button event arguments.</param>
        private void OnGridMouseDown(object sender, MouseButtonEventArgs e)
        {
            var grid = sender as Grid;
            // The toggle acts only when ClickCount is 2. Single clicks pass through unchanged, and
            // the event is not marked handled.
            if (grid != null && e.ClickCount == 2)
            {
                var button = VisualTreeHelperExtended.GetFirstDescendant(grid, typeof(ToggleButton)) as ToggleButton;
                if (button != null)
                {
                    var command = button.Command;
                    // This path passes the bare CommandParameter, while the key handler passes a
                    // two-element array.
                    if (command != null && command.CanExecute(button.CommandParameter))
                    {
                        command.Execute(button.CommandParameter);
                    }
                }
            }
        }
        #endregion
    }
}
