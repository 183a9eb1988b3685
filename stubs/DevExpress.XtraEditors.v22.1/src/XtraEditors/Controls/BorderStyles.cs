// Stand-in for DevExpress.XtraEditors.Controls.BorderStyles (DevExpress.XtraEditors.v22.1): the border drawn round an editor or panel.

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple,
        Flat,
    }
}
