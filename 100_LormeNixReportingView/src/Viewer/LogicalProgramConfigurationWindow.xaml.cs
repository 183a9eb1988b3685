/*
 * LogicalProgramConfigurationWindow is a BaseWindow that loads its XAML and then calls the
 * inherited MakeDialogWindow; the code-behind adds nothing else.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Caches;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Viewer.Controllers;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for LogicalProgramConfigurationWindow.xaml
    /// </summary>
    public partial class LogicalProgramConfigurationWindow : BaseWindow
    {
        public LogicalProgramConfigurationWindow()
        {
            this.InitializeComponent();
            this.MakeDialogWindow();
        }
    }
}
