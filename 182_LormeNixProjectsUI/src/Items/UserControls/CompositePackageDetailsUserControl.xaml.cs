/*
 * Code-behind that only builds the control's XAML-defined content through InitializeComponent,
 * adding no handlers or properties of its own.
 */
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Items.UserControls
{
    /// <summary>
    /// Interaction logic for CompositePackageDetailsUserControl.xaml
    /// </summary>
    public partial class CompositePackageDetailsUserControl : UserControl
    {
        public CompositePackageDetailsUserControl()
        {
            InitializeComponent();
        }
    }
}
