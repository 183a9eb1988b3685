// Stand-in for DevExpress.Xpf.Grid's record drag-and-drop on a table view (DevExpress.Xpf.Grid.v22.1),
// as the simple projects shell's production group grids (part 156) use it: AllowDragDrop lets the
// view take records dragged onto it (a data object holding RecordDragDropData); it asks
// DragRecordOver what the drop does, raises DropRecord on the drop (appended after the grid's
// rows: the stand-in draws no rows to drop beside) and, unless a handler took it, appends the
// records to the grid's list; StartRecordDrag drags records out of the view and raises
// CompleteRecordDragDrop when the drag ends; a click on a column header in a view raises ColumnHeaderClick.
using System.Collections;
using System.Windows;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid
{
    public partial class TableView
    {
        private bool _allowDragDrop;

        /// <summary>Lets records be dragged from and dropped on the view.</summary>
        public bool AllowDragDrop
        {
            get { return _allowDragDrop; }
            set
            {
                if (_allowDragDrop == value)
                {
                    return;
                }

                _allowDragDrop = value;
                AllowDrop = value;
                if (value)
                {
                    DragOver += OnRecordDragOver;
                    Drop += OnRecordDrop;
                }
                else
                {
                    DragOver -= OnRecordDragOver;
                    Drop -= OnRecordDrop;
                }
            }
        }

        public event DragRecordOverEventHandler DragRecordOver;

        public event DropRecordEventHandler DropRecord;

        public event CompleteRecordDragDropEventHandler CompleteRecordDragDrop;

        /// <summary>Drags records out of the view; CompleteRecordDragDrop follows with what the drop did.</summary>
        public DragDropEffects StartRecordDrag(object[] records)
        {
            if (!AllowDragDrop || records == null || records.Length == 0)
            {
                return DragDropEffects.None;
            }

            var data = new DataObject(typeof(RecordDragDropData), new RecordDragDropData(records));
            var effects = DragDrop.DoDragDrop(this, data, DragDropEffects.Move | DragDropEffects.Copy);
            var completed = new CompleteRecordDragDropEventArgs(records, effects);
            CompleteRecordDragDrop?.Invoke(this, completed);
            if (!completed.Handled && effects == DragDropEffects.Move && DataControl?.ItemsSource is IList source && !source.IsReadOnly && !source.IsFixedSize)
            {
                foreach (var record in records)
                {
                    source.Remove(record);
                }
            }

            return effects;
        }

        private int AppendRowHandle => DataControl?.VisibleRowCount ?? 0;

        private void OnRecordDragOver(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(typeof(RecordDragDropData)))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            var args = new DragRecordOverEventArgs(e.Data, AppendRowHandle, DropPosition.Append);
            DragRecordOver?.Invoke(this, args);
            e.Effects = args.Handled ? args.Effects : DragDropEffects.Move;
            e.Handled = true;
        }

        private void OnRecordDrop(object sender, DragEventArgs e)
        {
            var dragged = e.Data.GetData(typeof(RecordDragDropData)) as RecordDragDropData;
            if (dragged == null)
            {
                return;
            }

            var args = new DropRecordEventArgs(e.Data, AppendRowHandle, DropPosition.Append, e.Effects);
            DropRecord?.Invoke(this, args);
            if (!args.Handled && DataControl?.ItemsSource is IList target && !target.IsReadOnly && !target.IsFixedSize)
            {
                foreach (var record in dragged.Records)
                {
                    if (!target.Contains(record))
                    {
                        target.Add(record);
                    }
                }
            }

            e.Effects = args.Effects;
            e.Handled = true;
        }
    }
}

namespace DevExpress.Xpf.Grid
{
    /// <summary>A click on a column's header: the column, and whether Shift or Ctrl was held.</summary>
    public class ColumnHeaderClickEventArgs : System.Windows.RoutedEventArgs
    {
        public ColumnHeaderClickEventArgs(ColumnBase column, bool isShift, bool isCtrl)
        {
            Column = column;
            IsShift = isShift;
            IsCtrl = isCtrl;
        }

        public ColumnBase Column { get; }

        public bool IsShift { get; }

        public bool IsCtrl { get; }

        /// <summary>Set to keep the view from sorting by the clicked column.</summary>
        public bool AllowSorting { get; set; } = true;
    }

    public delegate void ColumnHeaderClickEventHandler(object sender, ColumnHeaderClickEventArgs e);

    public abstract partial class DataViewBase
    {
        /// <summary>Raised when a column header (a GridColumnHeader in the view) is clicked.</summary>
        public event ColumnHeaderClickEventHandler ColumnHeaderClick;

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            for (var element = e.OriginalSource as System.Windows.DependencyObject; element != null && element != this; element = System.Windows.Media.VisualTreeHelper.GetParent(element))
            {
                if (element is BaseGridHeader header)
                {
                    var column = BaseGridHeader.GetGridColumn(header);
                    if (column != null)
                    {
                        var modifiers = System.Windows.Input.Keyboard.Modifiers;
                        ColumnHeaderClick?.Invoke(this, new ColumnHeaderClickEventArgs(column,
                            (modifiers & System.Windows.Input.ModifierKeys.Shift) != 0,
                            (modifiers & System.Windows.Input.ModifierKeys.Control) != 0));
                    }

                    return;
                }
            }
        }
    }
}
