using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Packages
{
    /// <summary>
    /// The pricing tab of a package.
    /// </summary>
    public partial class PackagesPricingTab : UserControl
    {
        public PackagesPricingTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this after construction; the view model is the view's data context.
        /// </summary>
        [Dependency]
        public PackagesPricingTabViewModel ViewModel
        {
            get { return DataContext as PackagesPricingTabViewModel; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
