/*
 * Code-behind for the include-file settings window: it builds the XAML content, then applies the
 * shared MakeDialogWindow helper to this window.
 */
using LormeNix.Reporting.Helper;
using System.Windows;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    /// <summary>
    /// Interaction logic for PackageDetailsIncludeFileWindow.xaml
    /// </summary>
    public partial class PackageDetailsIncludeFileWindow : Window
    {
        public PackageDetailsIncludeFileWindow()
        {
            InitializeComponent();
            this.MakeDialogWindow();
        }
    }
}
