using System.Windows.Controls;
using System.Windows.Threading;

namespace LormeNix.Common.UI.UserControls.SelectionLists
{
    /// <summary>
    /// The selection list editor: categories on the left, the selected category's values on the
    /// right.
    /// </summary>
    public partial class SelectionListsUCView : UserControl, ISelectionListsUCView
    {
        public SelectionListsUCView()
        {
            InitializeComponent();
        }

        public SelectionListsUCViewModel ViewModel
        {
            get { return DataContext as SelectionListsUCViewModel; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        /// <summary>
        /// Puts the value cell of the row at the index into edit mode once the grid has its row.
        /// </summary>
        public void SetFocusOnValueField(int rowIdx)
        {
            if (rowIdx < 0 || rowIdx >= _valuesDataGrid.Items.Count)
            {
                return;
            }

            Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() =>
            {
                var item = _valuesDataGrid.Items[rowIdx];
                _valuesDataGrid.ScrollIntoView(item);
                _valuesDataGrid.CurrentCell = new DataGridCellInfo(item, _valuesDataGrid.Columns[0]);
                _valuesDataGrid.Focus();
                _valuesDataGrid.BeginEdit();
            }));
        }
    }
}
