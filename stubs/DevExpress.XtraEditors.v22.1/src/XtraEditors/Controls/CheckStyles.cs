// Stand-in for DevExpress.XtraEditors.Controls.CheckStyles (DevExpress.XtraEditors.v22.1): how a check editor's box is drawn.

namespace DevExpress.XtraEditors.Controls
{
    public enum CheckStyles
    {
        Standard,
        Radio,
        Style14,
    }
}
