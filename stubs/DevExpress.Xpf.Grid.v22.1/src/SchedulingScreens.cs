// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1), as the scheduling screens
// (part 183) use it: the view's ShownEditor event, raised once an editor has opened on a cell.
namespace DevExpress.Xpf.Grid
{
    public abstract partial class DataViewBase
    {
        /// <summary>Raised when an editor has opened on a cell (ShowEditor), with that editor.</summary>
        public event EditorEventHandler ShownEditor;

        protected void RaiseShownEditor(int rowHandle, ColumnBase column, DevExpress.Xpf.Editors.BaseEdit editor)
        {
            ShownEditor?.Invoke(this, new EditorEventArgs(this, rowHandle, column, editor));
        }
    }
}
