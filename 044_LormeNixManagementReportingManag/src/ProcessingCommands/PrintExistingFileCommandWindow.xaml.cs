/*
 * Code-behind for the print-file dialog; InitializeComponent loads its XAML, and the caller sets
 * DataContext afterwards.
 */
using System.Windows;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
    /// <summary>
    /// Interaction logic for PrintExistingFileCommandWindow.xaml
    /// </summary>
    public partial class PrintExistingFileCommandWindow : Window
    {
        public PrintExistingFileCommandWindow()
        {
            InitializeComponent();
        }
    }
}
