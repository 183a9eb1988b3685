// Stand-in for DevExpress.XtraEditors.ImageComboBoxEdit (DevExpress.XtraEditors.v22.1): a drop-down list of the items of its settings; its EditValue is the Value of the selected item.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ImageComboBoxEdit : ComboBox
    {
        public ImageComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties.Items.Changed += (s, e) => RefillItems();
        }

        public RepositoryItemImageComboBox Properties { get; } = new RepositoryItemImageComboBox();

        public object EditValue
        {
            get => (SelectedItem as ImageComboBoxItem)?.Value;
            set
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Equals(((ImageComboBoxItem)Items[i]).Value, value))
                    {
                        SelectedIndex = i;
                        return;
                    }
                }
                SelectedIndex = -1;
            }
        }

        private void RefillItems()
        {
            Items.Clear();
            foreach (object item in Properties.Items)
                Items.Add(item);
        }
    }
}
