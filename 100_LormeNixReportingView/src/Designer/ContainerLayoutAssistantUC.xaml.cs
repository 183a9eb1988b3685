/*
 * Code-behind for a user control that only loads its XAML markup and has no logic of its own.
 */
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
    public partial class ContainerLayoutAssistantUC : UserControl
    {
        public ContainerLayoutAssistantUC()
        {
            InitializeComponent();
        }
    }
}
