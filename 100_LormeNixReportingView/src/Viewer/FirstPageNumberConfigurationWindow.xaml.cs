/*
 * Code-behind for a window that builds its markup-defined content, then hands itself to a shared
 * helper to be set up as a dialog.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Editors;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for FirstPageNumberConfigurationWindow.xaml
    /// </summary>
    public partial class FirstPageNumberConfigurationWindow
    {
        public FirstPageNumberConfigurationWindow()
        {
            InitializeComponent();

            // Called after InitializeComponent, so the helper works on the fully loaded window.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
