// Stand-in for DevExpress.XtraEditors.Controls.HotTrackSelectMode (DevExpress.XtraEditors.v22.1): whether a list selects the item under the mouse or the one clicked.

namespace DevExpress.XtraEditors.Controls
{
    public enum HotTrackSelectMode
    {
        SelectItemOnHotTrack,
        SelectItemOnHotTrackEx,
        SelectItemOnClick,
    }
}
