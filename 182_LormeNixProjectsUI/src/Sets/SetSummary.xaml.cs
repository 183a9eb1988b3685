/*
 * WPF user control whose content is defined in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Sets
{
    public partial class SetSummary : UserControl
    {
        public SetSummary()
        {
            // Builds the markup-defined element tree before the control is used.
            InitializeComponent();
        }
    }
}
