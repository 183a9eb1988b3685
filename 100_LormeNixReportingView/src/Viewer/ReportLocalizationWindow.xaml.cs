/*
 * Dialog window for report localization; its code-behind only builds the markup with
 * InitializeComponent and passes itself to WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for the localization window
    /// </summary>
    public partial class ReportLocalizationWindow : BaseWindow
    {
        public ReportLocalizationWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow( this );
        }
    }
}
