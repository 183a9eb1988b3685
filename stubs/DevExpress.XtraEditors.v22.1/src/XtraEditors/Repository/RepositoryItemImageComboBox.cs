// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox (DevExpress.XtraEditors.v22.1): the settings of a combo box whose items have values and images.
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public new ImageComboBoxItemCollection Items => (ImageComboBoxItemCollection)base.Items;

        protected override ComboBoxItemCollection CreateItemCollection() => new ImageComboBoxItemCollection();

        public object SmallImages { get; set; }

        public object LargeImages { get; set; }

        public HorzAlignment GlyphAlignment { get; set; }
    }
}
