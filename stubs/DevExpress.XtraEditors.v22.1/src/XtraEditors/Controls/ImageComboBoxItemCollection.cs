// Stand-in for DevExpress.XtraEditors.Controls.ImageComboBoxItemCollection (DevExpress.XtraEditors.v22.1): the items of an image combo box.

namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
    }
}
