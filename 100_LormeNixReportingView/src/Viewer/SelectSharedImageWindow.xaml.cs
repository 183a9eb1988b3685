/*
 * Code-behind for a dialog window that selects a shared image. The constructor loads the
 * XAML-defined layout, then passes the window to WindowHelper to set it up as a dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.Queries;
using LormeNix.Reporting.Helper;

using ImageResources = LormeNix.Reporting.Resources.Properties.Resources;
using LormeNix.Reporting.BusinessLogic.Utilities;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Reporting.Controls;
using LormeNix.Foundation.Entity.Validation;


namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for SelectSharedImageWindow.xaml
    /// </summary>
    public partial class SelectSharedImageWindow : BaseWindow
    {
        public SelectSharedImageWindow()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, because the helper works on the window after its
            // XAML content is built.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
