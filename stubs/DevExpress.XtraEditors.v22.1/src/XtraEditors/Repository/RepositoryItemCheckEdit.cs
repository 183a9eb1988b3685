// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit (DevExpress.XtraEditors.v22.1): the settings of a check editor: its caption, the values of its three states and their images.
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; }

        public bool AutoWidth { get; set; }

        public bool AllowGrayed { get; set; }

        public CheckStyles CheckStyle { get; set; }

        public HorzAlignment GlyphAlignment { get; set; }

        public object Images { get; set; }

        public int ImageIndexChecked { get; set; } = -1;

        public int ImageIndexUnchecked { get; set; } = -1;

        public int ImageIndexGrayed { get; set; } = -1;

        public object ValueChecked { get; set; } = true;

        public object ValueUnchecked { get; set; } = false;

        public object ValueGrayed { get; set; }
    }
}
