/*
 * Code-behind for a BaseWindow dialog whose constructor loads the XAML and then hands the fully
 * built window to WindowHelper.MakeDialogWindow.
 */
using ActiproSoftware.Windows.Media.Imaging;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.View.Helpers;
using LormeNix.Reporting.ViewModels.Viewer;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for AttachmentSelectionWindow.xaml
    /// </summary>
    public partial class AttachmentSelectionWindow : BaseWindow
    {
        public AttachmentSelectionWindow()
        {
            // Must precede the helper call, so XAML-defined settings exist first.
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
