/*
 * Code-behind for a dialog window that loads its XAML and then applies the helper's dialog setup.
 */
using System.Windows;

namespace LormeNix.Reporting.View.Designer
{
    public partial class DatabaseExportWindow : BaseWindow
    {
        public DatabaseExportWindow()
        {
            InitializeComponent();
            Helper.WindowHelper.MakeDialogWindow(this);
        }
    }
}
