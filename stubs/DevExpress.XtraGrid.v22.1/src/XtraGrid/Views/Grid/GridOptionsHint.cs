// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsHint (DevExpress.XtraGrid.v22.1): which hints a grid view shows.

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsHint
    {
        public bool ShowFooterHints { get; set; } = true;
    }
}
