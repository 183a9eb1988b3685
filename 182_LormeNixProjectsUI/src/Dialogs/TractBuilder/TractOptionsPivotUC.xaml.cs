/*
 * Hosts a DevExpress pivot grid for editing tract option prices and keeps its TextEdit cell
 * editors, keyboard focus and row order in step. Loaded and Unloaded keep a list of live editors,
 * which FindEditor searches to give focus to the editor of the grid's focused cell. When an editor
 * loses focus with a changed decimal, the matching TractOptionPivot is found through the cell's
 * drill-down row and passed with the new price to PriceChangedCommand. On each data source change
 * the options are put in tree order, each parent followed by its children, and child names are
 * indented; CustomFieldSort then sorts the name field by that order. Tab, arrow, Return and spin
 * input move the focused cell through a queued action.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid.LookUp;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.PivotGrid.Internal;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder
{
    /// <summary>
    /// Interaction logic for TractOptionsPivotUC.xaml
    /// </summary>
    public partial class TractOptionsPivotUC : UserControl
    {
        /// <summary>
        /// Registered under the name "OptionPivots"; holds the rows whose parent links and names
        /// drive ordering and indenting.
        /// </summary>
        public static readonly DependencyProperty OptionPivotsFieldProperty =
            DependencyProperty.Register("OptionPivots", typeof(ObservableCollection<TractOptionPivot>), typeof(TractOptionsPivotUC), new PropertyMetadata(null));

        /// <summary>
        /// Receives a value tuple of the matching TractOptionPivot and the new decimal price.
        /// </summary>
        public static readonly DependencyProperty PriceChangedCommandProperty =
            DependencyProperty.Register("PriceChangedCommand", typeof(ICommand), typeof(TractOptionsPivotUC), new UIPropertyMetadata(null));

        /// <summary>
        /// Pending move of the focused cell, set by SetFocusCellAction and cleared once it has run.
        /// </summary>
        private Action _focusCell;

        /// <summary>
        /// Tree order from the last data source change; CustomFieldSort compares positions in this
        /// list.
        /// </summary>
        private List<TractOptionPivot> _sortedPivots = new List<TractOptionPivot>();

        /// <summary>
        /// Editors currently loaded, added in TextEditLoaded and removed in TextEditUnloaded.
        /// </summary>
        private readonly List<TextEdit> _textEdits = new List<TextEdit>();

        public TractOptionsPivotUC()
        {
            InitializeComponent();
        }

        public ObservableCollection<TractOptionPivot> OptionPivots
        {
            get { return  (ObservableCollection<TractOptionPivot>)GetValue(OptionPivotsFieldProperty); }
            set { SetValue(OptionPivotsFieldProperty, value); }
        }

        public ICommand PriceChangedCommand
        {
            get { return  (ICommand)GetValue(PriceChangedCommandProperty); }
            set { SetValue(PriceChangedCommandProperty, value); }
        }

        public static ICommand GetPriceChangedCommand(DependencyObject dependencyObject)
        {
            return (ICommand)dependencyObject.GetValue(PriceChangedCommandProperty);
        }

        public static void SetPriceChangedCommand(DependencyObject dependencyObject, ICommand value)
        {
            dependencyObject.SetValue(PriceChangedCommandProperty, value);
        }

        /// <summary>
        /// Returns the active, visible editor whose cell matches the data field, column x and row
        /// y, or null if none is loaded.
        /// </summary>
        public TextEdit FindEditor(PivotGridControl pivotGridControl, int x, int y)
        {
            var dataField = pivotGridControl.GetCellInfo(x, y).DataField;
            return _textEdits.FirstOrDefault(t =>
                t.IsEditorActive &&
                t.IsVisible &&
                t.DataContext is CellsAreaItem && ((CellsAreaItem)t.DataContext).Field == dataField &&
                ((CellsAreaItem)t.DataContext).ColumnIndex == x && ((CellsAreaItem)t.DataContext).RowIndex == y);
        }

        /// <summary>
        /// Edits made from a LookUpEdit are skipped.
        /// </summary>
        private void TextEditLostFocus(object sender, RoutedEventArgs e)
        {
            var textEdit = sender as TextEdit;
            if (textEdit != null && textEdit.DataContext is CellsAreaItem item && !(e.OriginalSource is LookUpEdit))
            {
                decimal originalValue, newValue;
                // Both values must parse as decimals, the command must be set, the row must be in
                // range and the change must be at least 0.0001, so 10.00 against 10.00005 sends
                // nothing.
                if (textEdit.EditValue != null && Decimal.TryParse(textEdit.EditValue.ToString(), out newValue)
                    && item.Value != null && Decimal.TryParse(item.Value.ToString(), out originalValue) 
                    && PriceChangedCommand != null && item.RowIndex < item.PivotGrid.RowCount
                    && Math.Abs(originalValue - newValue) >= .0001M)
                {
                    // The first drill-down record supplies the plan, elevation and option id used
                    // to find the pivot; First throws if no pivot matches.
                    var ddds = item.PivotGrid.CreateDrillDownDataSource(item.ColumnIndex, item.RowIndex);
                    var row = ddds[0];
                    var planPivot = OptionPivots.First(x => x.PlanName == (String)row["PlanName"] && x.ElevationName == (String)row["ElevationName"] && x.OptionId == (long)row["OptionId"]);
                    if (PriceChangedCommand.CanExecute((planPivot, newValue)))
                    {
                        PriceChangedCommand.Execute((planPivot, newValue));
                        // Writes the new value into the drill-down source and refreshes, so the
                        // grid shows it without a reload.
                        ddds.SetValue(0,0,newValue);
                        _pivotGridControl.RefreshData();
                    }
                }
            }
        }

        /// <summary>
        /// Editors can be created after the grid's focused cell is set, so a newly loaded editor
        /// takes focus if it belongs to that cell.
        /// </summary>
        private void TextEditLoaded(object sender, RoutedEventArgs e)
        {
            var textEdit = (TextEdit)sender;
            _textEdits.Add((TextEdit)sender);

            // If this is the current editor, then focus it.
            if (FindEditor(_pivotGridControl, _pivotGridControl.FocusedCell.X, _pivotGridControl.FocusedCell.Y) == textEdit)
            {
                Keyboard.Focus(textEdit);
            }
        }

        private void TextEditUnloaded(object sender, RoutedEventArgs e)
        {
            _textEdits.Remove((TextEdit)sender);
        }

        private void PivotGridControl_DataSourceChanged(object sender, RoutedEventArgs e)
        {
            var pivotGridControl = sender as PivotGridControl;

            // Top-level options, one per OptionId, ordered by name.
            var basePivots = OptionPivots.Where(x => !x.ParentOption.HasValue).GroupBy(x => x.OptionId).Select(x => x.First()).OrderBy(x => x.TractOptionName);
            var optionsWithParents = new List<KeyValuePair<long, TractOptionPivot>>();
            // Child options, one per OptionId, keyed by parent id so the lookup returns all
            // children of a parent.
            foreach (var p in OptionPivots.Where(x => x.ParentOption.HasValue).GroupBy(x => x.OptionId).Select(x => x.First()).OrderBy(x => x.TractOptionName))
            {
                optionsWithParents.Add(new KeyValuePair<long, TractOptionPivot>((long)p.ParentOption, p));
            }

            _sortedPivots = SortTractOptions(optionsWithParents.ToLookup(x => x.Key, x => x.Value), basePivots);
            FormatOptions();
            pivotGridControl.ReloadData();
        }

        private void PivotGridControl_CustomFieldSort(object sender, PivotCustomFieldSortEventArgs e)
        {
            // Only the option name field is sorted here; other fields keep the grid's default
            // sort.
            if (e.Field == _tractOptionNamefield)
            {
                // The first pivot with each displayed name is looked up; a name missing from
                // _sortedPivots gets index -1 and sorts first.
                var firstOption = OptionPivots.First(x => x.TractOptionName == e.Value1.ToString());
                var secondOption = OptionPivots.First(x => x.TractOptionName == e.Value2.ToString());

                int firstIndex = _sortedPivots.IndexOf(firstOption);
                int secondIndex = _sortedPivots.IndexOf(secondOption);

                if (firstIndex > secondIndex)
                {
                    e.Result = 1;
                }
                else if (firstIndex < secondIndex)
                {
                    e.Result = -1;
                }
                else
                {
                    e.Result = 0;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Depth-first: each parent is followed by its children and their descendants, so A(id 1),
        /// B(id 2) and C(parent 1) come out as A, C, B.
        /// </summary>
        private List<TractOptionPivot> SortTractOptions(ILookup<long, TractOptionPivot> optionsWithParents, IEnumerable<TractOptionPivot> parentPivots)
        {
            var sortedPivots = new List<TractOptionPivot>();
            foreach (var p in parentPivots)
            {
                sortedPivots.Add(p);

                var childPivots = optionsWithParents[p.OptionId];
                sortedPivots.AddRange(SortTractOptions(optionsWithParents, childPivots));
            }

            return sortedPivots;
        }

        /// <summary>
        /// Gives each parent id an indent level from a running counter when first seen and reuses
        /// it after that. For A, C(parent 1), D(parent C), B, E(parent 2), C gets level 1 (8
        /// spaces), D level 2 (16), and E level 1 because the counter resets to 0 at B.
        /// </summary>
        private void FormatOptions()
        {
            long? lastParentId = null;
            var usedIds = new HashSet<long?>();
            var parentDistances = new Dictionary<long?, int>();
            int distance = 0;
            foreach (var pivot in _sortedPivots)
            {
                if (pivot.ParentOption != null)
                {
                    if (pivot.ParentOption != lastParentId)
                    {
                        if(!parentDistances.ContainsKey(pivot.ParentOption))
                        {
                            distance++;
                            parentDistances.Add(pivot.ParentOption, distance);
                        }
                        else
                        {
                            distance = parentDistances[pivot.ParentOption];
                        }
                    }
              
                    // Eight spaces per level; names are trimmed first so indenting again on a
                    // later data source change does not add up.
                    var spaces = new string(' ', (8 * parentDistances[pivot.ParentOption]));
                    pivot.TractOptionName = spaces + pivot.TractOptionName.TrimStart();

                    // Other rows of the same option, such as other plans or elevations, still hold
                    // the plain name, so they take the indented name too.
                    foreach(var dupePivot in OptionPivots.Where(x => x.TractOptionName == pivot.TractOptionName.TrimStart()))
                    {
                        dupePivot.TractOptionName = pivot.TractOptionName;
                    }  
     

                }
                else
                {
                    distance = 0;
                }

                lastParentId = pivot.ParentOption;
                usedIds.Add(pivot.ParentOption);
            }
        }

        private void PivotGridControlFocusedCellChanged(object sender, RoutedEventArgs e)
        {
            // Handled only when an editor for the new cell was found and focused.
            e.Handled = FocusPivotGridCurrentCell(sender);
        }

        private bool FocusPivotGridCurrentCell(object sender)
        {
            bool focused = false;
            var pivotGridControl = sender as PivotGridControl;
            if (pivotGridControl != null)
            {
                var textEdit = FindEditor(pivotGridControl, pivotGridControl.FocusedCell.X, pivotGridControl.FocusedCell.Y);
                if (textEdit != null)
                {
                    Keyboard.Focus(textEdit);
                    focused = true;
                }
            }

            return focused;
        }

        private void TextEditGotFocus(object sender, RoutedEventArgs e)
        {
            var textEdit = sender as TextEdit;
            if (textEdit != null)
            {
                var dataContext = textEdit.DataContext as CellsAreaItem;
                if (dataContext != null)
                {
                    // Focus reached an editor by a route other than the grid, such as a mouse
                    // click, so the grid's focused cell follows it.
                    if (dataContext.ColumnIndex != _pivotGridControl.FocusedCell.X || dataContext.RowIndex != _pivotGridControl.FocusedCell.Y)
                    {
                        _pivotGridControl.FocusedCell = new System.Drawing.Point(dataContext.ColumnIndex, dataContext.RowIndex);
                        // Queued so the select-all runs after the current focus handling.
                        Dispatcher.BeginInvoke(new Action(() => textEdit.SelectAll()));
                    }
                }
            }
        }

        /// <summary>
        /// When a binding pushes a new value into the focused editor, its text is selected again.
        /// </summary>
        private void TextEditTargetUpdated(object sender, DataTransferEventArgs e)
        {
            var textEdit = sender as TextEdit;
            if (textEdit != null)
            {
                if(textEdit.IsKeyboardFocusWithin)
                {
                    textEdit.SelectAll();
                }
            }
        }

        /// <summary>
        /// Only vertical moves mark the key handled, so Tab still gets its default processing.
        /// </summary>
        private void TextEditPreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = ProcessTextEditKey(sender, e.Key);
        }

        /// <summary>
        /// Spin input moves rows instead of changing the value.
        /// </summary>
        private void TextEditSpin(object sender, SpinEventArgs e)
        {
            e.Handled = ProcessTextEditKey(sender, e.IsSpinUp ? Key.Up : Key.Down);
        }

        /// <summary>
        /// Works out the target cell, for example Shift+Tab from column 2, row 3 gives (1, 3).
        /// Focusing the grid first takes focus off the editor so its LostFocus submits the price.
        /// </summary>
        private bool ProcessTextEditKey(object sender, Key key)
        {
            int? cellXDelta = null;
            int? cellYDelta = null;
            TextEdit textEdit = sender as TextEdit;
            if (textEdit != null)
            {
                if (key == Key.Tab)
                {
                    cellXDelta = (Keyboard.Modifiers == ModifierKeys.Shift) ? -1 : 1;
                }
                else if (key == Key.Up)
                {
                    cellYDelta = -1;
                }
                else if (key == Key.Down || key == Key.Return)
                {
                    cellYDelta = 1;
                }

                if (cellYDelta != null || cellXDelta != null)
                {
                    var item = textEdit.DataContext as CellsAreaItem;
                    if (item != null)
                    {
                        _pivotGridControl.Focus();

                        SetFocusCellAction(item.ColumnIndex + (cellXDelta ?? 0), item.RowIndex + (cellYDelta ?? 0));

                        // The move is queued on the dispatcher so it runs after the current key
                        // handling, and after any edited price has been submitted.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            _focusCell?.Invoke();
                        }));
                    }
                }
            }

            return cellYDelta != null;
        }

        /// <summary>
        /// Targets outside the grid leave _focusCell unchanged, so nothing is queued to move there.
        /// </summary>
        private void SetFocusCellAction(int x, int y)
        {
            if (y >= 0 && x >= 0 && y < _pivotGridControl.RowCount && x < _pivotGridControl.ColumnCount)
            {
                _focusCell = () =>
                {
                    _pivotGridControl.FocusedCell = new System.Drawing.Point(x, y);
                    _focusCell = null;
                };
            }
        }
    }
}
