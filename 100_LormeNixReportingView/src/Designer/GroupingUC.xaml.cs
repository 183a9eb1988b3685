using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for GroupingUC.xaml
    /// </summary>
    public partial class GroupingUC : UserControl
    {
        public GroupingUC()
        {
            // Named elements such as _groupingDataGrid stay null until this call.
            this.InitializeComponent();
        }
    }
}
