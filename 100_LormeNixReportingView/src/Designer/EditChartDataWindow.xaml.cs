/*
 * A dialog for editing chart data that loads its markup and then passes itself to
 * WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class EditChartDataWindow : BaseWindow
    {
        public EditChartDataWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
