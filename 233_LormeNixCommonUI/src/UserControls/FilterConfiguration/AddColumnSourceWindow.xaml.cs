using System;
using System.Collections.Generic;
using System.Linq;

using ActiproSoftware.Windows.Media;
using DevExpress.Data;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors.ExpressionEditor;
using Unity;
using LormeNix.Common.Resources;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Controls;
using ExpressionEditorControl = DevExpress.Xpf.ExpressionEditor.ExpressionEditorControl;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
    /// <summary>
    /// Interaction logic for AddColumnSourceWindow.xaml
    /// </summary>
    public partial class AddColumnSourceWindow : Window
    {
        /// <summary>
        /// The column whose unbound expression is being edited.
        /// </summary>
        private IDataColumnInfo _unboundColumn;

        /// <summary>
        /// Unbound expression used to detect changes in the expression editor.
        /// </summary>
        private string _unboundExpression;

        /// <summary>
        /// Subscribes to grid events only; the view model arrives later through the Unity-injected
        /// ViewModel property.
        /// </summary>
        public AddColumnSourceWindow()
        {
            InitializeComponent();

            // While updating the grid's item source, clear the filter string
            _availablePropertiesDxGrid.ItemsSourceChanged += delegate
            {
                // Clear filtering while updating to prevent multiple calls during data refresh
                _availablePropertiesDxGrid.FilterString = null;
            };

            // Create a selection changed event to set default focus on the calculated values name cell
            _calculatedValuesGridControl.SelectedItemChanged += delegate { SetCalculatedValuesFocus(); };
        }

        /// <summary>
        /// Unity sets this after construction. The setter makes the view model the DataContext and
        /// gives it a way to read the rows the grid currently shows.
        /// </summary>
        [Dependency]
        public AddColumnSourceViewModel ViewModel
        {
            get { return (AddColumnSourceViewModel)DataContext; }
            set
            {
                // Assigning the same instance again does not replace the delegate.
                if (value != DataContext)
                {
                    DataContext = value;
                    // This reads the grid each time it is called, so the result follows the grid's
                    // filtering and sorting at that moment, not the full item source.
                    value.GetVisiblePropertiesDelegate = delegate
                    {
                        List<object> visibleItems = new List<object>();
                        for (int i = 0; i < _availablePropertiesDxGrid.VisibleRowCount; i++)
                        {
                            // GetRow takes a row handle, so each visible index from 0 to
                            // VisibleRowCount - 1 is converted to a handle first.
                            visibleItems.Add(_availablePropertiesDxGrid.GetRow(_availablePropertiesDxGrid.GetRowHandleByVisibleIndex(i)));
                        }

                        return visibleItems;
                    };
                }
            }
        }



        /// <summary>
        /// Perform setup on the temporary grid's unbound expression editor before it is opened.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Expression editor event arguments with access to the editor control.</param>
        private void _tempView_UnboundExpressionEditorCreated(object sender, DevExpress.Xpf.Grid.UnboundExpressionEditorEventArgs e)
        {
            // Configure the editor to expand while typing.
            e.ExpressionEditorMode = ExpressionEditorMode.AutoComplete;

            // Get the editor's context. It provides access to the Functions collection.
            AutoCompleteExpressionEditorContextWrapper context = e.AutoCompleteExpressionEditorControl.Context;

            // Configure the DateDiffWorkDay parameter hints.
            FunctionInfo function = context.Functions.FirstOrDefault(f => string.Equals(f.Name, "DateDiffWorkDay", StringComparison.InvariantCultureIgnoreCase));

            // If the editor does not list this function, its default hint stays unchanged.
            if (function != null)
            {
                function.DisplayName = string.Format("DateDiffWorkDay(, , '{0}')", Resource.QueryFilterValueToken_HomeFacility);
                // This is the character count from the first comma to the end. For "AddWorkDays(,
                // , 'H')" that is 20 - 12 = 8, which puts the caret right after the opening
                // parenthesis, at the first argument.
                function.CaretOffset = function.DisplayName.Length - function.DisplayName.IndexOf(',');
            }

            // Configure the AddWorkDays parameter hints.
            function = context.Functions.FirstOrDefault(f => string.Equals(f.Name, "AddWorkDays", StringComparison.InvariantCultureIgnoreCase));

            if (function != null)
            {
                function.DisplayName = string.Format("AddWorkDays(, , '{0}')", Resource.QueryFilterValueToken_HomeFacility);
                function.CaretOffset = function.DisplayName.Length - function.DisplayName.IndexOf(',');
            }

            // Unloaded marks the editor closing. The handler detaches itself so one editor never
            // fires it twice.
            e.AutoCompleteExpressionEditorControl.Unloaded += OnExpressionEditorUnloaded;

            // This keeps a snapshot of the expression as it was when the editor opened. On unload
            // it is compared with the current value to detect a saved edit.
            _unboundColumn = e.Column;
            _unboundExpression = _unboundColumn.UnboundExpression;
        }



        /// <summary>
        /// Copies the edited expression to the selected calculated value only if it differs from
        /// the snapshot. A cancelled or unchanged edit leaves the calculated value as it was.
        /// </summary>
        private void OnExpressionEditorUnloaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement expressionEditor = sender as FrameworkElement;

            if (expressionEditor != null)
            {
                // Detaching here keeps the window's handler from running again for this editor.
                expressionEditor.Unloaded -= OnExpressionEditorUnloaded;

                // If an expression was saved, add it to the calculated value
                if (_unboundColumn.UnboundExpression != _unboundExpression)
                {
                    ViewModel.SelectedCalculatedValue.Expression = _unboundColumn.UnboundExpression;
                }
            }
        }

        /// <summary>
        /// Sets the keyboard focus on the calculated values name cell element in the datagrid
        /// </summary>
        public void SetCalculatedValuesFocus()
        {
            // Check that a calculiated value is selected and the is a new unsaved value
            if (ViewModel.SelectedCalculatedValue != null && ViewModel.SelectedCalculatedValue.Alias == string.Empty)
            {
                // Delay use of the VisualTreeHelper until the selected item has rendered
                Dispatcher.BeginInvoke(
                    new Action(() =>
                        {
                            // Get the "Name" cell element under the focused row handle calculated values grid
                            FrameworkElement calculatedValueElement = _tableViewCalculatedValues.GetCellElementByRowHandleAndColumn(
                                _tableViewCalculatedValues.FocusedRowHandle, _calculatedValuesGridControl.Columns[0]);

                            // Columns[0] is taken to be the name column. If its cell is not
                            // realized, focus is left alone.
                            if (calculatedValueElement != null)
                            {
                                // Get the cell editor
                                IList<System.Windows.DependencyObject> dependencyObjects = calculatedValueElement.GetAllDescendants(typeof(CellEditor));

                                // Focus moves only when exactly one cell editor is found; with
                                // none or several, nothing is focused.
                                if (dependencyObjects != null &&
                                    dependencyObjects.Count == 1)
                                {
                                    CellEditor cellEditor = dependencyObjects[0] as CellEditor;

                                    if (cellEditor != null)
                                    {
                                        // Set the focus on the cell editor
                                        cellEditor.Focus();

                                        // Get the text box
                                        IList<System.Windows.DependencyObject> dependencyList = cellEditor.GetAllDescendants(typeof(AlmedexTextBox));

                                        // Keyboard focus goes to the text box inside the editor.
                                        // If that text box is not found exactly once, focus stays
                                        // on the editor itself.
                                        if (dependencyList != null &&
                                            dependencyList.Count == 1)
                                        {
                                            // Set the focus on the textbox
                                            ((UIElement)dependencyList[0]).Focus();
                                        }
                                    }
                                }
                            }
                        }), System.Windows.Threading.DispatcherPriority.SystemIdle);
            }
        }
    }
}
