using System.Windows.Controls;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using Unity;

namespace LormeNix.Projects.UI.Packages
{
    /// <summary>
    /// The screen of a structure's packages grouping node: the packages under it. The grouping node
    /// wraps no model, so the screen shows the node the projects controller has selected.
    /// </summary>
    public partial class PackagesSummary : UserControl
    {
        public PackagesSummary()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this after construction; the selected packages grouping node (if it is one)
        /// becomes the data context.
        /// </summary>
        [Dependency]
        public IProjectsController Controller
        {
            get { return _controller; }
            set
            {
                _controller = value;
                DataContext = value?.SelectedTreeViewModel as PackagesGroupingViewModel;
            }
        }

        private IProjectsController _controller;
    }
}
