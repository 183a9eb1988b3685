/*
 * Code-behind for a dialog that shows values in a data grid and remembers which help topic it was
 * opened for. The help key is set once in the constructor and read back through a read-only
 * property. Two handlers keep grid selection and combo box focus in step. Focusing a row's combo
 * box selects that row. Selecting a row moves focus into the combo box in its first cell when that
 * box is empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for ConfigurePrinterMediaSizeModesWindow.xaml
    /// </summary>
    public partial class ConfigurePrinterMediaSizeModesWindow : BaseWindow
    {
        #region Fields

        private HelpContextKey _helpContext;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurePrinterMediaSizeModesWindow"/> class.
        /// </summary>
        public ConfigurePrinterMediaSizeModesWindow(HelpContextKey helpContext)
        {
            _helpContext = helpContext;
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }

        #endregion

        #region Enums

        /// <summary>
        /// Tells the system-options entry point apart from the report-printer-options entry point,
        /// so each can be tied to its own help topic.
        /// </summary>
        public enum HelpContextKey
        {
            /// <summary>
            /// Context key for the configure printer media size window
            /// opened from the system options window.
            /// </summary>
            SystemOverridesTopic,
            /// <summary>
            /// Context key for the configure printer media size window
            /// opened from the report printer options window.
            /// </summary>
            UserOverridesTopic
        }

        #endregion

        #region Properties

        public HelpContextKey HelpContext
        {
            get
            {
                return this._helpContext;
            }
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Walks up the visual tree from the focused control to the DataGridRow that holds it and
        /// selects that row. If the sender is not a DependencyObject or sits outside a row, nothing
        /// happens.
        /// </summary>
        private void PrintNameComboBox_GotFocus(object sender, RoutedEventArgs e)
        {
            DataGridRow dataGridRow = null;
            DependencyObject senderAsDependencyObject = sender as DependencyObject;
            if (senderAsDependencyObject != null)
            {
                dataGridRow = VisualTreeHelperExtended.GetAncestor(senderAsDependencyObject, typeof(DataGridRow)) as DataGridRow;
                if (dataGridRow != null)
                {
                    dataGridRow.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// SelectedItem is the first selected item when several are selected. A null item, or a row
        /// whose container has not been generated (for example one scrolled out of view under
        /// virtualization), yields no row, and the handler does nothing.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object item = this._valuesDataGrid.SelectedItem;
            DataGridRow row = this._valuesDataGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
            if (row != null)
            {
                var presenter = VisualTreeHelperExtended.GetDescendant(row, typeof(DataGridCellsPresenter), 0) as DataGridCellsPresenter;
                if (presenter != null)
                {
                    // Index 0 is the first column, so only the combo box in the first cell is
                    // considered.
                    var cell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                    if (cell != null)
                    {
                        var comboBox = VisualTreeHelperExtended.GetDescendant(cell, typeof(ComboBox), 0) as ComboBox;
                        // Only an empty combo box takes focus, so choosing a row that already has
                        // a value leaves focus where it was.
                        if (comboBox != null && string.IsNullOrEmpty(comboBox.Text))
                        {
                            comboBox.Focus();
                        }
                    }
                }
            }
        }

        #endregion


    }
}
