using System.Windows.Controls;

namespace LormeNix.Projects.UI.Orders
{
    /// <summary>
    /// Interaction logic for AssociatedCompanies.xaml
    /// </summary>
    public partial class AssociatedCompanies : UserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent supplies.
        /// </summary>
        public AssociatedCompanies()
        {
            InitializeComponent();
        }
    }
}
