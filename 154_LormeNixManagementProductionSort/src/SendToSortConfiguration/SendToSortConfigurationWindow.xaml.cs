/*
 * A WPF window whose only code builds its XAML-defined content.
 */
using System.Windows;

namespace LormeNix.Management.ProductionSortAdapter.SendToSortConfiguration
{
    public partial class SendToSortConfigurationWindow : Window
    {
        public SendToSortConfigurationWindow()
        {
            // Without this generated call the window shows none of its XAML markup.
            InitializeComponent();
        }
    }
}
