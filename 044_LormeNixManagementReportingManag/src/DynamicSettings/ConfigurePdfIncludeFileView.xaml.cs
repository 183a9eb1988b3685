/*
 * Dialog window for editing a PDF include configuration; after loading its XAML it passes itself
 * to WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    /// <summary>
    /// Interaction logic for ConfigurePdfIncludeFileView.xaml
    /// </summary>
    public partial class ConfigurePdfIncludeFileView : Window
    {
        public ConfigurePdfIncludeFileView()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
