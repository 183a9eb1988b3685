// Stand-in for DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler (DevExpress.XtraGrid.v22.1): the handler of a view's context menu.
namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
}
