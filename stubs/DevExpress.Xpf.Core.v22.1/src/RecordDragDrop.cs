// Stand-in for DevExpress.Xpf.Core's record drag-and-drop types (DevExpress.Xpf.Core.v22.1), as the
// simple projects shell's production group grids (part 156) use them: the dragged records carried in
// the drag's data object, where they are dropped (before, after or appended to a row), and the
// events' arguments a grid view raises while records are dragged over it, dropped on it and after
// the drag completes.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public enum DropPosition
    {
        Append,
        Before,
        After,
        Inside,
    }

    /// <summary>The records being dragged, as the drag's data object carries them.</summary>
    public class RecordDragDropData
    {
        public RecordDragDropData(object[] records)
        {
            Records = records ?? new object[0];
        }

        public object[] Records { get; }
    }

    public class DragRecordOverEventArgs : RoutedEventArgs
    {
        public DragRecordOverEventArgs(IDataObject data, int targetRowHandle, DropPosition dropPosition)
        {
            Data = data;
            TargetRowHandle = targetRowHandle;
            DropPosition = dropPosition;
            Effects = DragDropEffects.None;
        }

        public IDataObject Data { get; }

        public int TargetRowHandle { get; }

        public DropPosition DropPosition { get; set; }

        /// <summary>What the drop would do (None refuses it).</summary>
        public DragDropEffects Effects { get; set; }
    }

    public class DropRecordEventArgs : RoutedEventArgs
    {
        public DropRecordEventArgs(IDataObject data, int targetRowHandle, DropPosition dropPosition, DragDropEffects effects)
        {
            Data = data;
            TargetRowHandle = targetRowHandle;
            DropPosition = dropPosition;
            Effects = effects;
        }

        public IDataObject Data { get; }

        /// <summary>The row the records are dropped on or beside.</summary>
        public int TargetRowHandle { get; }

        public DropPosition DropPosition { get; }

        public DragDropEffects Effects { get; set; }
    }

    public class CompleteRecordDragDropEventArgs : RoutedEventArgs
    {
        public CompleteRecordDragDropEventArgs(object[] records, DragDropEffects effects)
        {
            Records = records ?? new object[0];
            Effects = effects;
        }

        public object[] Records { get; }

        public DragDropEffects Effects { get; }
    }

    public delegate void DragRecordOverEventHandler(object sender, DragRecordOverEventArgs e);

    public delegate void DropRecordEventHandler(object sender, DropRecordEventArgs e);

    public delegate void CompleteRecordDragDropEventHandler(object sender, CompleteRecordDragDropEventArgs e);
}
