/*
 * Code-behind for a dialog window: the constructor loads the XAML, then applies the helper's
 * shared dialog setup.
 */
using System.Windows;

namespace LormeNix.Reporting.View.Designer
{
    public partial class ConfigurePrerequisiteCommandWindow : BaseWindow
    {
        public ConfigurePrerequisiteCommandWindow()
        {
            InitializeComponent();
            Helper.WindowHelper.MakeDialogWindow(this);
        }
    }
}
