using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Items.UserControls
{
    /// <summary>
    /// Interaction logic for AggregationTreeListViewUserControl.xaml
    /// </summary>
    public partial class AggregationTreeListViewUserControl : UserControl
    {
        public AggregationTreeListViewUserControl()
        {
            InitializeComponent();
        }

        public AggregationTreeListViewViewModel ViewModel
        {
            // The cast throws InvalidCastException if DataContext holds any other type; a null
            // DataContext returns null.
            get => (AggregationTreeListViewViewModel)this.DataContext;
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        /// <summary>
        /// This event handler prevents editors from being shown for specific fields.<br/>
        /// At this point we want to make Total Qty read-only.
        /// </summary>
        private void TreeListView_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            // This string must match the column's binding path exactly, or Total Qty becomes
            // editable again.
            if (e.Column.FieldName == "Item.TotalQuantity")
            {
                // Cancelling stops the editor from opening, so the cell stays read-only.
                e.Cancel = true;
                e.Handled = true;
            }
        }
    }
}
