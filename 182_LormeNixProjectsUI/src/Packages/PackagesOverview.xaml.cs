using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Packages
{
    /// <summary>
    /// The overview of a package (the first working area view of a package node).
    /// </summary>
    public partial class PackagesOverview : UserControl
    {
        public PackagesOverview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this after construction; the view model is the view's data context.
        /// </summary>
        [Dependency]
        public PackagesOverviewViewModel ViewModel
        {
            get { return DataContext as PackagesOverviewViewModel; }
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
