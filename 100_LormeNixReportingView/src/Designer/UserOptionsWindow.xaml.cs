/*
 * Options window that loads its XAML and then passes itself to WindowHelper.MakeMainWindow during
 * construction.
 */
using System.Windows;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class UserOptionsWindow : BaseWindow
    {

        public UserOptionsWindow()
        {
            InitializeComponent();
            WindowHelper.MakeMainWindow(this);
        }
    }
}
