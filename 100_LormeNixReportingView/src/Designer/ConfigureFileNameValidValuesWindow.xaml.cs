/*
 * Code-behind for a dialog window whose constructor loads its XAML content and then hands the
 * window to the shared dialog helper.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for ConfigureFileNameValidValuesWindow.xaml
    /// </summary>
    public partial class ConfigureFileNameValidValuesWindow : BaseWindow
    {
        public ConfigureFileNameValidValuesWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
