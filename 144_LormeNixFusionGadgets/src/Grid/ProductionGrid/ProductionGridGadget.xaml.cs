/*
 * Hosts a DevExpress grid (_resultGrid with its _tableView) whose view model is the control's
 * DataContext. It saves, caches and restores grid layout through a lazily created
 * CustomizationControlService, keyed by the settings entity's Id and QueryModelId, and stores the
 * top visible row on that entity. Editor, keyboard and context-menu handlers ask the view model
 * whether a column may be edited and keep its IsEditingCell flag current. Copying is replaced with
 * tab-separated text of the visible columns. Any change to the format conditions also triggers a
 * save.
 */
namespace LormeNix.Fusion.Gadgets.Grid.ProductionGrid
{
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.ExpressionEditor;
    using DevExpress.Xpf.ExpressionEditor;
    using DevExpress.Xpf.Grid;
    using LormeNix.Common.UI.Interfaces;
    using LormeNix.Common.UI.Services;
    using LormeNix.Infrastructure.Entity;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using BusinessPropertyGridColumnData = LormeNix.Common.UI.FilterConfiguration.BusinessPropertyGridColumnData;
    using UserSelectedGadget = LormeNix.Common.BusinessEntities.FilterConfiguration.UserSelectedGadget;

    /// <summary>
    /// Interaction logic for ProductionGridGadget.xaml
    /// </summary>
    public partial class ProductionGridGadget : UserControl, IProductionGridGadget, ICustomizationControlPersister
    {
        private CustomizationControlService _customizationService = null;
        /// <summary>
        /// Starts at 0. CacheCustomizationControlsByEntity sets it to -1, so the next
        /// format-condition change raises it to 0 and passes false as the last SaveCustomizations
        /// argument. Later changes pass true.
        /// </summary>
        private int _formatConditionChangeCounter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductionGridGadget"/> class.
        /// </summary>
        public ProductionGridGadget()
        {
            InitializeComponent();
            // Every add or remove of a format condition reaches this handler, which saves only
            // when settings with a non-empty Id exist.
            _tableView.FormatConditions.CollectionChanged += TableView_FormatConditions_CollectionChanged;
        }

        /// <summary>
        /// Gets the customization control manager.
        /// </summary>
        /// <value>The customization control manager.</value>
        private CustomizationControlService CustomizationService
        {
            get
            {
                // The service is built on first access with this control and reused afterwards.
                if (_customizationService == null)
                {
                    _customizationService = new CustomizationControlService(this);
                }

                return _customizationService;
            }
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        public new ProductionGridGadgetViewModel ViewModel
        {
            get
            {
                // A direct cast: a null DataContext gives null, and a DataContext of another type
                // throws InvalidCastException.
                return (ProductionGridGadgetViewModel)DataContext;
            }

            set
            {
                // DataContext is typed object, so this is a reference comparison. Assigning the
                // same instance again is skipped.
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }

        /// <summary>
        /// persist grid customization settings
        /// </summary>
        public void PersistCustomizationControlsByEntity()
        {
            var entity = ViewModel.Settings;
            // Saving is skipped while the grid has no columns. ViewModel must already be set,
            // because Settings is read without a null check.
            if (entity != null && entity.Id != Guid.Empty && _resultGrid.Columns.Count > 0)
            {
                this.CustomizationService.SaveCustomizations(this._resultGrid, entity.Id, null);

                // Keeps the current top row index on the entity so a later restore can scroll back
                // to it.
                CacheGridSelections(entity, this._resultGrid);
            }
        }

        /// <summary>
        /// Clears all row selections, then scrolls to the saved top row. A null grid does nothing,
        /// and a null gadget only clears the selection.
        /// </summary>
        private void LoadGridSelections(UserSelectedGadget gadget, GridControl grid)
        {
            if (grid != null)
            {
                grid.UnselectAll();

                if (gadget != null)
                {
                    grid.View.TopRowIndex = gadget.ScrollPosition;
                }
            }
        }

        /// <summary>
        /// Copies the grid's TopRowIndex into the gadget's ScrollPosition. Both arguments must be
        /// non-null.
        /// </summary>
        private void CacheGridSelections(UserSelectedGadget gadget, GridControl grid)
        {
            if (gadget != null && grid != null)
            {
                gadget.ScrollPosition = grid.View.TopRowIndex;
            }
        }

        /// <summary>
        /// restore grid customization settings
        /// </summary>
        public void RestoreCustomizationControlsByEntity()
        {
            var entity = ViewModel.Settings;
            if (entity != null && entity.Id != Guid.Empty)
            {
                // Uses the same Id and QueryModelId pair that caching passes, so the two stay
                // matched.
                this.CustomizationService.LoadCustomizationControlSettings(entity.Id, this._resultGrid, entity.QueryModelId);

                // Doing this is required to bypass the initialization of the Grid element
                // which resets the row selections after setting the settings.FocusedRow
                this._resultGrid.Dispatcher.BeginInvoke(
                   new Action(() =>
                    {
                        LoadGridSelections(entity, this._resultGrid);
                    }), System.Windows.Threading.DispatcherPriority.Input);
            }
        }

        /// <summary>
        /// Caches the current customization control settings.
        /// </summary>
        public void CacheCustomizationControlsByEntity()
        {
            var entity = ViewModel.Settings;
            if (entity != null && entity.Id != Guid.Empty)
            {
                // After this reset, the first later format-condition change passes false to
                // SaveCustomizations and subsequent ones pass true.
                _formatConditionChangeCounter = -1;

                this.CustomizationService.CacheCustomizationControlSettings(entity.Id, this._resultGrid, entity.QueryModelId);
            }
        }

        /// <summary>
        /// Commit or cancel grid editing only if editing.
        /// If nothing is being edited, EndEdit method will not 
        /// commit or cancel.
        /// </summary>
        public void EndEdit()
        {
            // Only commits: when no cell is being edited, nothing happens.
            if (_tableView.IsEditing)
            {
                _tableView.CommitEditing();
            }
        }

        /// <summary>
        /// Records the selected row handles at mouse-down. A one-shot mouse-up handler reselects
        /// them, so clicking an editable cell keeps a multi-row selection. If more than one row was
        /// selected and no cell is being edited, the editor opens.
        /// </summary>
        public void EditableColumn_PreviewMouseLeftButtonDown(UIElement uiElement)
        {
            var selectedItems = _resultGrid.GetSelectedRowHandles();

            if (uiElement != null && selectedItems != null)
            {
                MouseButtonEventHandler handler = null;
                // The delegate is declared before it is assigned so the lambda can unsubscribe
                // itself after its first run.
                handler = (s, o) =>
                {
                    // Uses the handles captured at mouse-down, not the selection as it stands at
                    // mouse-up.
                    Array.ForEach(selectedItems, i => _resultGrid.SelectItem(i));

                    uiElement.PreviewMouseLeftButtonUp -= handler;

                    if (selectedItems.Length > 1 && !ViewModel.IsEditingCell)
                    {
                        _tableView.ShowEditor();
                    }
                };

                uiElement.PreviewMouseLeftButtonUp += handler;
            }
        }

        /// <summary>
        /// Replaces all columns, group summaries and total summaries in one batch. The finally
        /// block ends both update scopes even if an add throws or a list is null.
        /// </summary>
        public void ResetGridColumns(List<GridColumn> gridColumns, List<GridSummaryItem> groupSummaries, List<GridSummaryItem> totalSummaries)
        {
            try
            {
                _resultGrid.BeginInit();
                _resultGrid.BeginDataUpdate();
                _resultGrid.Columns.Clear();
                foreach (GridColumn gridColumn in gridColumns)
                {
                    _resultGrid.Columns.Add(gridColumn);
                }
                _resultGrid.GroupSummary.Clear();
                foreach (GridSummaryItem groupSummary in groupSummaries)
                {
                    _resultGrid.GroupSummary.Add(groupSummary);
                }
                _resultGrid.TotalSummary.Clear();
                foreach (GridSummaryItem totalSummary in totalSummaries)
                {
                    _resultGrid.TotalSummary.Add(totalSummary);
                }
            }
            finally
            {
                _resultGrid.EndDataUpdate();
                _resultGrid.EndInit();
            }
        }

        // Implements ALT+RETURN functionality to add a
        // line feed to a text editor, and the ability to
        // move to the next row when editing using the
        // RETURN key
        private void TableView_KeyUp(object sender, KeyEventArgs e)
        {
            // Alt+Return handling applies only to a TextEdit editor whose Tag is the string
            // "AcceptsAltReturn".
            var activeEditorAsTextEditor = _tableView.ActiveEditor as TextEdit;
            if (activeEditorAsTextEditor != null &&
                (activeEditorAsTextEditor.Tag as string) == "AcceptsAltReturn" &&
                e.KeyboardDevice.Modifiers == ModifierKeys.Alt)
            {
                // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
                // both properties are checked.
                if (e.Key == Key.Return ||
                    e.SystemKey == Key.Return)
                {
                    int caretIndex = activeEditorAsTextEditor.CaretIndex;
                    string text = activeEditorAsTextEditor.Text;
                    // Selected text is replaced by the line break. For example, "abcdef" with
                    // SelectionStart 2 and SelectionLength 3 becomes "abf" with the caret at 2.
                    // After the insert, the text is "ab" + NewLine + "f" and the caret sits at 2 +
                    // NewLine.Length.
                    if (activeEditorAsTextEditor.SelectionLength > 0)
                    {
                        text = text.Remove(activeEditorAsTextEditor.SelectionStart, activeEditorAsTextEditor.SelectionLength);
                        caretIndex = activeEditorAsTextEditor.SelectionStart;
                    }

                    activeEditorAsTextEditor.Text = text.Insert(caretIndex, Environment.NewLine);
                    activeEditorAsTextEditor.CaretIndex = caretIndex + Environment.NewLine.Length;
                    // Returning here keeps the row-navigation block below from running for
                    // Alt+Return.
                    return;
                }
            }

            if (e.Key == Key.Return ||
                 e.Key == Key.Enter)
            {
                _tableView.CloseEditor();

                // Shift+Return moves to the previous row; plain Return moves to the next.
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    _tableView.MovePrevRow();
                }
                else
                {
                    _tableView.MoveNextRow();
                }

                var focusedRowHandle = _tableView.FocusedRowHandle;

                // move selection to new cell
                if (!_tableView.IsRowSelected(focusedRowHandle))
                {
                    _resultGrid.UnselectAll();
                    _resultGrid.SelectItem(focusedRowHandle);
                }

                // Reopening the editor still goes through TableView_ShowingEditor, so a row the
                // view model refuses stays read-only.
                _tableView.ShowEditor();
            }
        }

        private void TableView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // The auto-filter row, and any row shown while there is no view model, keep the grid's
            // default behaviour.
            if (this.ViewModel != null && e.RowHandle != DataControlBase.AutoFilterRowHandle)
            {
                // Editing is refused by default, so a column without
                // BusinessPropertyGridColumnData in its Tag can never be edited.
                bool cancelEditing = true;
                var data = e.Column.Tag as BusinessPropertyGridColumnData;
                if (data != null)
                {
                    cancelEditing = !this.ViewModel.CanEdit(data.Column);
                    // IsEditingCell becomes true only when the editor is allowed.
                    // TableView_HiddenEditor clears it again.
                    this.ViewModel.IsEditingCell = !cancelEditing;
                }

                e.Cancel = cancelEditing;
            }
        }

        private void TableView_ShowGridPopupMenu(object sender, GridMenuEventArgs e)
        {
            var column = e.MenuInfo.Column;
            if (column != null)
            {
                // The check mark shows whether the column has a total summary. The item is enabled
                // only for numeric properties; for untagged columns, IsEnabled keeps its previous
                // state.
                this._columnTotal.IsChecked = column.HasTotalSummaries;
                var data = column.Tag as BusinessPropertyGridColumnData;
                if (data != null)
                {
                    this._columnTotal.IsEnabled = data.Property.IsNumeric;
                }
            }
        }

        private void TableView_HiddenEditor(object sender, EditorEventArgs e)
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.IsEditingCell = false;
            }
        }

        private void OnCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            GridControl gridControl = sender as GridControl;
            if (gridControl != null)
            {
                // Marking the event handled stops the grid's own copy from overwriting this text.
                Clipboard.Clear();
                Clipboard.SetDataObject(GetData(gridControl));

                e.Handled = true;
            }
        }

        //handler here to get my data
        private string GetData(GridControl gridControl)
        {
            //Apply sorting by visible index to columns to match UI
            var columns = new List<string>();
            var captions = new List<string>();

            // Columns follow the on-screen order. A caption that is not a string becomes null and
            // is joined as empty text.
            foreach (var column in _resultGrid.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                columns.Add(column.FieldName);
                captions.Add(column.HeaderCaption as string);
            }

            var rows = new List<string>();
            foreach (var handle in gridControl.GetSelectedRowHandles())
            {
                // Handles below zero, such as group rows, are skipped.
                if (handle > -1)
                {
                    var items = new List<string>();

                    foreach (var column in columns)
                    {
                        var value = string.Empty;
                        var columnValue = gridControl.GetCellValue(handle, column);
                        if (columnValue is DateTime)
                        {
                            var date = (DateTime)columnValue;
                            // A value at midnight is copied as a short date. Any other value is
                            // copied as a short time only, without its date part.
                            if (date.TimeOfDay == TimeSpan.Zero)
                            {
                                value = date.ToShortDateString();
                            }
                            else
                            {
                                value = date.ToShortTimeString();
                            }
                        }
                        else if (columnValue != null)
                        {
                            value = columnValue.ToString();
                        }

                        items.Add(value);
                    }

                    rows.Add(string.Join("\t", items));
                }
            }

            // The result is a caption line followed by one line per row, all tab-separated, with
            // no trailing newline. When no data rows are selected, it is the caption line plus a
            // single newline.
            return string.Join("\t", captions) + Environment.NewLine + string.Join(Environment.NewLine, rows);
        }

        // increment count
        private void TableView_FormatConditions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var entity = ViewModel.Settings;
            if (entity != null && entity.Id != Guid.Empty)
            {
                this._formatConditionChangeCounter++;
                // The final argument is true only while the counter is positive; see the field's
                // comment.
                this.CustomizationService.SaveCustomizations(this._resultGrid, entity.Id, entity.QueryModelId, _formatConditionChangeCounter > 0);
            }
        }

        /// <summary>
        /// When the expression editor unloads, sends the column's field name and its current
        /// UnboundExpression to the view model. The unload handler removes itself, so this happens
        /// once per editor.
        /// </summary>
        private void TableView_UnboundExpressionEditorCreated(object sender, UnboundExpressionEditorEventArgs e)
        {
            RoutedEventHandler handler = null;
            handler = (o, a) =>
            {
                var expressionEditorControl = o as ExpressionEditorControl;
                if (expressionEditorControl != null)
                {
                    expressionEditorControl.Unloaded -= handler;
                    this.ViewModel.UpdateCalculatedValue(e.Column.FieldName, e.Column.UnboundExpression);
                }
            };

            e.ExpressionEditorControl.Unloaded += handler;
        }
    }
}
