// Stand-in for DevExpress.XtraEditors.Controls.ImageComboBoxItem (DevExpress.XtraEditors.v22.1): an item of an image combo box: its text, value and image index.

namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public string Description { get; set; }

        public object Value { get; set; }

        public int ImageIndex { get; set; }

        public override string ToString() => Description;
    }
}
