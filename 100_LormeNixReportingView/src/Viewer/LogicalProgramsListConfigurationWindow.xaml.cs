/*
 * LogicalProgramsListConfigurationWindow loads its XAML and then calls the inherited
 * MakeDialogWindow, and its code-behind holds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Caches;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for LogicalProgramsListConfigurationWindow.xaml
    /// </summary>
    public partial class LogicalProgramsListConfigurationWindow : BaseWindow
    {
        public LogicalProgramsListConfigurationWindow()
        {
            this.InitializeComponent();
            this.MakeDialogWindow();
        }
    }
}
