/*
 * Code-behind for a BaseWindow dialog: the constructor builds the XAML content, then hands the
 * window to WindowHelper.MakeDialogWindow.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Resources;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.UtilitiesModels;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for ConfigurePrinterWindow.xaml
    /// </summary>
    public partial class ConfigurePrinterWindow : BaseWindow
    {
        public ConfigurePrinterWindow()
        {
            // Loads the XAML first, so the helper call below sees the completed window.
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
