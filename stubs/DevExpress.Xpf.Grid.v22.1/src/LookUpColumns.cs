// Stand-in for DevExpress.Xpf.Grid.LookUp.LookUpEdit.AutoPopulateColumns (DevExpress.Xpf.Grid.v22.1):
// whether the popup grid makes a column for each field of the items.
using System.Windows;

namespace DevExpress.Xpf.Grid.LookUp
{
    public partial class LookUpEdit
    {
        public static readonly DependencyProperty AutoPopulateColumnsProperty =
            DependencyProperty.Register("AutoPopulateColumns", typeof(bool), typeof(LookUpEdit), new PropertyMetadata(true));

        public bool AutoPopulateColumns
        {
            get { return (bool)GetValue(AutoPopulateColumnsProperty); }
            set { SetValue(AutoPopulateColumnsProperty, value); }
        }
    }
}
