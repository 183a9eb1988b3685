/*
 * Code-behind for a user control that wraps a DataGrid of overridden reports. The constructor
 * queues a single pass at Input priority that focuses the grid, selects its first row and then
 * clears the selection. Boolean Tag values pushed by bindings are copied into IsChecked on ribbon
 * checkboxes in the grid. The TargetUpdated and Unloaded handlers are removed on unload and
 * attached again on load, so each stays subscribed at most once.
 */
namespace LormeNix.Reporting.View.Viewer {
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Threading;

    public partial class OverriddenReportsListUC : UserControl {

        internal OverriddenReportsListUC _overriddenReportsListUC;

        internal System.Windows.Controls.DataGrid _dataGrid;

        /// <summary>
        /// Initializes a new instance of the <see cref="OverriddenReportsListUC"/> class.
        /// </summary>
        public OverriddenReportsListUC() {
            this.InitializeComponent();
            // Input priority is lower than Loaded and Render, so the call runs after the control's
            // pending load and render work.
            this.Dispatcher.BeginInvoke(new EnableDataGridButtonsDelegate(EnableDataGridButtons), DispatcherPriority.Input);
            _dataGrid.TargetUpdated += this.DataGrid_TargetUpdated;
            this.Unloaded += this.OverriddenReportsListUC_Unloaded;
            this.Loaded += this.OverriddenReportsListUC_Loaded;
        }

        /// <summary>
        /// Each -= comes before its += so that the first Loaded, which follows the subscriptions
        /// made in the constructor, does not add a second subscription.
        /// </summary>
        private void OverriddenReportsListUC_Loaded(object sender, RoutedEventArgs e) {
            // Handlers removed on unload are attached again when the control is loaded.
            _dataGrid.TargetUpdated -= this.DataGrid_TargetUpdated;
            _dataGrid.TargetUpdated += this.DataGrid_TargetUpdated;
            this.Unloaded -= this.OverriddenReportsListUC_Unloaded;
            this.Unloaded += this.OverriddenReportsListUC_Unloaded;
        }

        private void EnableDataGridButtons() {
            //  Added this as a fix for grids not displaying toggle buttons correctly when first loaded
            _dataGrid.Focus();
            // Selecting row 0 and then setting -1 leaves the grid with no selection once the pass
            // is done.
            _dataGrid.SelectedIndex = 0;
            _dataGrid.SelectedIndex = -1;
        }

        /// <summary>
        /// TargetUpdated fires only for bindings set to notify on target updates. Only Tag updates
        /// on ribbon CheckBox elements are handled, and a Tag that is not a bool leaves IsChecked
        /// unchanged.
        /// </summary>
        private void DataGrid_TargetUpdated(object sender, DataTransferEventArgs e) {
            var checkBox = e.OriginalSource as ActiproSoftware.Windows.Controls.Ribbon.Controls.CheckBox;
            if (checkBox != null && e.Property == TagProperty) {
                if (checkBox.Tag is bool isChecked) {
                    checkBox.IsChecked = isChecked;
                }
            }
        }

        /// <summary>
        /// The handler detaches itself along with TargetUpdated, and the Loaded handler attaches
        /// both again.
        /// </summary>
        private void OverriddenReportsListUC_Unloaded(object sender, RoutedEventArgs e) {
            this.Unloaded -= this.OverriddenReportsListUC_Unloaded;
            _dataGrid.TargetUpdated -= this.DataGrid_TargetUpdated;
        }
        private delegate void EnableDataGridButtonsDelegate();
    }
}
