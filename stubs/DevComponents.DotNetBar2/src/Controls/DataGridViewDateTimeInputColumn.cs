// Stand-in for DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn (DevComponents.DotNetBar2): a DataGridView
// column whose cells show and edit dates.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class DataGridViewDateTimeInputColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewDateTimeInputColumn() { }
    }
}
