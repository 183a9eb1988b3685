/*
 * Code-behind for a quick-entry control that moves focus through a fixed chain of input fields.
 * Enter or Tab (without Shift) goes to the next visible field. After the last visible field it
 * wraps to the start and raises QuickInputCycleComplete. A "0" typed into the quantity or volume
 * fields instead calls the view model's apply-button focus event. A layout handler keeps the
 * pieces grid's column visibility in line with the view model's input flags. A custom summary
 * handler adds up quantity-weighted length and area totals in fields that last across the grid's
 * Start and Calculate passes, then formats them with converters looked up from resources.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Projects.UI.Dialogs.AddMaterials;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    /// <summary>
    /// Interaction logic for QuickInputUC.xaml
    /// </summary>
    public partial class QuickInputUC : IQuickInputUC
    {
#region fields
        /// <summary>
        /// Running totals shared by the summary passes; each is reset to zero on the Start pass of
        /// its summary and added to on every Calculate pass.
        /// </summary>
        private float _actualLengthTotal;
        private float _stockLengthTotal;
        private float _areaTotal;
        /// <summary>
        /// Names compared against GridColumn.Name in the layout handler; any column whose name is
        /// not listed here is forced visible.
        /// </summary>
        private const string LengthColumn = "_lengthColumn";
        private const string AreaLengthColumn = "_areaLengthColumn";
        private const string WidthColumn = "_widthColumn";
        private const string AreaColumn = "_areaColumn";
        private const string StockLengthColumn = "_stockLengthColumn";
        
        /// <summary>
        /// Key events whose source control has this name are treated as coming from the
        /// stock-length field, because that entry is matched by this name rather than by its own
        /// Name.
        /// </summary>
        private const string PART_Editor = "PART_Editor";
        /// <summary>
        /// Summary item field names that select which running total a CustomSummary call updates.
        /// </summary>
        private const string ActualMeasurement = "ActualMeasurement";
        private const string StockLength = "StockLength";
        private const string ActualArea = "ActualArea";
#endregion

#region properties
        public QuickInputViewModel ViewModel
        {
            // Yields null when DataContext is not a QuickInputViewModel; the key, layout and focus
            // handlers dereference it, so it must be set before they run.
            get { return this.DataContext as QuickInputViewModel; }
            set { DataContext = value; }    
        }

        /// <summary>
        /// The quick input cycle event.
        /// </summary>
        public event KeyEventHandler QuickInputCycleComplete;

        /// <summary>
        /// Gets or sets the focused piece.
        /// </summary>        
        public int FocusedRowHandle
        {
            get => _piecesTableView.FocusedRowHandle;
            set => _piecesTableView.FocusedRowHandle = value;
        }
#endregion

        /// <summary>
        /// Sets the focus to the first input.
        /// </summary>
        public void SetFocusToInput()
        {
            SetInitialFocus();
        }

#region constructors
        public QuickInputUC()
        {
            InitializeComponent();
            // Initial focus waits for Loaded because SetInitialFocus reads IsVisible, which stays
            // false until the control is laid out.
            Loaded += (s, e) => SetInitialFocus();
            // The tunnelling preview event lets Enter and Tab be handled here before the focused
            // child control processes them.
            PreviewKeyDown += QuickInputUC_KeyDown;
            _piecesTableView.LayoutUpdated += _piecesTableView_LayoutUpdated;
        }
#endregion

        /// <summary>
        /// Runs after every layout pass, so column visibility keeps tracking the view model flags.
        /// SetCurrentValue changes the value without removing any binding. When both the area
        /// column and the stock-length column are shown, both are given index Count - 1, and the
        /// one handled later in the loop takes the last slot.
        /// </summary>
        private void _piecesTableView_LayoutUpdated(object sender, EventArgs e)
        {            
            foreach(GridColumn column in _piecesGrid.Columns)
            {
                if(column.Name == LengthColumn)
                {
                    column.SetCurrentValue(DevExpress.Xpf.Grid.GridColumn.VisibleProperty, ViewModel.IsLengthInputShown);
                }
                else if(column.Name == AreaLengthColumn)
                {
                    column.SetCurrentValue(DevExpress.Xpf.Grid.GridColumn.VisibleProperty, ViewModel.IsAreaInputShown);
                }
                else if(column.Name == WidthColumn)
                {
                    column.SetCurrentValue(DevExpress.Xpf.Grid.GridColumn.VisibleProperty, ViewModel.IsAreaInputShown);
                }
                else if(column.Name == AreaColumn)
                {
                    column.SetCurrentValue(DevExpress.Xpf.Grid.GridColumn.VisibleProperty, ViewModel.IsAreaInputShown);                    
                    column.SetCurrentValue(DevExpress.Xpf.Grid.GridColumn.VisibleIndexProperty, _piecesGrid.Columns.Count - 1);
                }
                else if (column.Name == StockLengthColumn)
                {
                    column.SetCurrentValue(DevExpress.Xpf.Grid.GridColumn.VisibleProperty, ViewModel.IsLengthInputShown);
                    column.SetCurrentValue(DevExpress.Xpf.Grid.GridColumn.VisibleIndexProperty, _piecesGrid.Columns.Count - 1);
                }
                else
                {
                    column.SetCurrentValue(DevExpress.Xpf.Grid.GridColumn.VisibleProperty, true);
                }
            }            
        }
        
        /// <summary>
        /// Gets the quick input controls to cycle through.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Tuple<Control, string>> QuickInputControls
        {
            // The yield order is the focus order. Item2 is the name matched against the Name of
            // the key event's source; for the stock-length entry that is PART_Editor.
            get
            {
                yield return new Tuple<Control, string>(_volumeWidth, _volumeWidth.Name);
                yield return new Tuple<Control, string>(_volumeDepth, _volumeDepth.Name);
                yield return new Tuple<Control, string>(_quantity, _quantity.Name);
                yield return new Tuple<Control, string>(_length, _length.Name);
                yield return new Tuple<Control, string>(_stockLength, PART_Editor);
                yield return new Tuple<Control, string>(_areaLength, _areaLength.Name);
                yield return new Tuple<Control, string>(_areaWidth, _areaWidth.Name);                
            }
        }

        /// <summary>
        /// Determines whether the shift key is pressed or not.
        /// </summary>
        /// <returns>true if shift key is pressed.</returns>
        private bool IsShiftPressed
        {
            get
            {
                return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            }
        }

        private LormeNix.Foundation.Units.UI.LengthConverter LengthConverter
        {
            get
            {
                return (LormeNix.Foundation.Units.UI.LengthConverter)FindResource("LengthConverter");
            }
        }

        private IValueConverter AreaMediumConverter
        {
            get
            {
                return (IValueConverter)FindResource("AreaMediumConverter");
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the QuickInputUC control.        
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Instance containing the event data.</param>
        private async void QuickInputUC_KeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Tab is left alone so backward tabbing keeps WPF's default behaviour.
            if (e.Key == Key.Return || (e.Key == Key.Tab && !IsShiftPressed))
            {
                Control control = e.OriginalSource as Control;
                Control nextControl = null;
                // Keys from any control outside the chain pass through untouched.
                if (control == null || QuickInputControls.FirstOrDefault(c => c.Item2.ToString() == control.Name) == null)
                {
                    return;
                }

                // Because && binds tighter than ||, this is true when the source is any one of
                // quantity, volume width or volume depth and its text is exactly "0". Focus then
                // goes to the apply button instead of the next field.
                if (control == _quantity && _quantity.Text == "0" || (control == _volumeWidth && _volumeWidth.Text == "0" || control == _volumeDepth && _volumeDepth.Text == "0"))
                {
                    e.Handled = true;
                    Focusable = false;
                    ViewModel.PublishFocusApplyButtonEvent();
                    return;
                }

                e.Handled = true;
                // LostFocus is raised on the current control and awaited at ApplicationIdle, so
                // its handlers (for example QuantityLostFocus) and bindings finish before focus
                // moves.
                await Dispatcher.BeginInvoke((Action)(() => { control.RaiseEvent(new RoutedEventArgs(LostFocusEvent)); }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                // Element 0 is the current control and element 1 is the next visible one. For
                // example, from _quantity with _length and _stockLength visible, the next control
                // is _length. When the current control is the last visible one, Count is 1 and
                // nextControl stays null.
                var controls = this.QuickInputControls.SkipWhile(current => current.Item2.ToString() != control.Name)
                                                    .Where(current => current.Item1.IsVisible);
                
                if (controls.Count() > 1)
                {
                    nextControl = controls.ElementAtOrDefault(1).Item1;
                }

                // Wrap-around: go back to volume width if it is shown, otherwise to index 2, which
                // is _quantity. This matches SetInitialFocus. The cycle-complete event is raised
                // with the original key arguments.
                if (nextControl == null)
                {                    
                    if(_volumeWidth.IsVisible)
                        nextControl = QuickInputControls.First().Item1;
                    else
                        nextControl = QuickInputControls.ElementAtOrDefault(2).Item1;

                    QuickInputCycleComplete.Invoke(this, e);
                }

                // Focus moves at ApplicationIdle priority, after the queued LostFocus work above.
                await this.Dispatcher.BeginInvoke((Action)(() => { nextControl.Focus(); }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                e.Handled = true;
            }            
        }

        /// <summary>
        /// A filter function for LINQ queries to return the result if the control has the same control name.
        /// </summary>
        /// <param name="control">The control that is needed.</param>
        /// <returns>The Func.</returns>
        private static Func<Tuple<Control, string>, bool> FilterQuickInputControls(Control control)
        {
            // Builds the same name-matching test used inline by the key handler.
            return c => c.Item2.ToString() == control.Name;
        }

        /// <summary>
        /// Handles the <see cref="E:CustomSummary" /> event.              
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void _piecesGrid_CustomSummary(object sender, CustomSummaryEventArgs e)
        {
            var summary = (GridSummaryItem)e.Item;
            if(e.TotalValue == null)
            {
                // A null total is replaced with 0 before any pass is processed.
                e.TotalValue = 0;
            }

            if(e.IsTotalSummary)
            {
                // The two length summaries share one Start branch, so the start of either one
                // resets both totals.
                if (summary.FieldName == ActualMeasurement || summary.FieldName == StockLength)
                {
                    if (e.SummaryProcess == CustomSummaryProcess.Start)
                    {
                        _actualLengthTotal = 0;
                        _stockLengthTotal = 0;
                        return;
                    }
                    else if (e.SummaryProcess == CustomSummaryProcess.Calculate)
                    {
                        var currentRow = _piecesGrid.GetRow(e.RowHandle) as LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Piece;
                        var currentQuantity = 0.0f;
                        if (currentRow != null)
                        {
                            currentQuantity = currentRow.Quantity;
                        }
                        // Becomes null when the field value is not a float. Such a row then adds 0
                        // to the total.
                        float? value = e.FieldValue as float?;

                        if (summary.FieldName == ActualMeasurement)
                        {
                            CalculateTotalLength(ref _actualLengthTotal, value, currentQuantity, e);                            
                        }
                        else
                        { 
                            CalculateTotalLength(ref _stockLengthTotal, value, currentQuantity, e);
                        }
                    }
                }
                else if(summary.FieldName == ActualArea)
                {
                    if (e.SummaryProcess == CustomSummaryProcess.Start)
                    {
                        _areaTotal = 0;
                        return;
                    }
                    else if (e.SummaryProcess == CustomSummaryProcess.Calculate)
                    {
                        var currentRow = _piecesGrid.GetRow(e.RowHandle) as LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Piece;
                        var currentQuantity = 0.0f;
                        if (currentRow != null)
                        {
                            currentQuantity = currentRow.Quantity;
                        }

                        float? value = e.FieldValue as float?;                        
                        // A null value makes the lifted product null, and ?? turns that into 0.
                        // For example, area 2.5 with quantity 4 adds 10.
                        _areaTotal += value * currentQuantity ?? 0;
                        // The display string is rebuilt on every row, so after the last Calculate
                        // pass it holds the formatted grand total.
                        e.TotalValue = AreaMediumConverter.Convert(_areaTotal, typeof(string), null, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Taking the total by ref lets one method update either the actual-length field or the
        /// stock-length field and write its formatted value to the summary.
        /// </summary>
        private void CalculateTotalLength(ref float totalLength, float? value, float currentQuantity, CustomSummaryEventArgs args)
        {
            totalLength += value * currentQuantity ?? 0;
            args.TotalValue = LengthConverter.Convert(totalLength, typeof(string), null, CultureInfo.InvariantCulture);
        }

        private void QuantityLostFocus(object sender, RoutedEventArgs e)
        {
            // Assumes the sender is a TextBox. The same "0" rule as in the key handler then sends
            // focus to the apply button when the field loses focus.
            if (((TextBox)sender).Text == "0")
            {
                ViewModel.PublishFocusApplyButtonEvent();
            }
        }

        private void SetInitialFocus()
        {
            // Volume width is the first field when the volume inputs are shown; otherwise the
            // chain starts at quantity.
            if (_volumeWidth.IsVisible)
            {
                _volumeWidth.Focus();
            }
            else
                _quantity.Focus();
        }

        #region IQuickInputUC Members

        /// <summary>
        /// Explicit interface member that exposes FrameworkElement.IsLoaded through IQuickInputUC.
        /// </summary>
        bool IQuickInputUC.IsLoaded => IsLoaded;

        #endregion
    }
}
