// Stand-in for DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode (DevExpress.XtraGrid.v22.1): when a view shows its filter panel.

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode
    {
        Default,
        ShowAlways,
        Never,
    }
}
