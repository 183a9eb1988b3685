using System;
using System.Collections.ObjectModel;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Projects.UI.Shell.TreeView.Builders;
using Prism.Events;

namespace LormeNix.Projects.UI.Shell.TreeView
{
    /// <summary>
    /// The view model of the project tree: its nodes and their context menus.
    /// </summary>
    public partial class ProjectTreeUCViewModel : EmptyViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly Guid _shellId;
        private readonly ObservableCollection<TreeViewModel> _projectTree = new ObservableCollection<TreeViewModel>();
        private readonly ProjectTreeSortInfo _projectTreeSortInfo = new ProjectTreeSortInfo();

        /// <summary>
        /// The project shell resolves the tree with the id of its shell ("shellId"), so the tree's
        /// events can be told apart from those of other open shells.
        /// </summary>
        public ProjectTreeUCViewModel(IEventAggregator eventAggregator, Guid shellId)
        {
            _eventAggregator = eventAggregator;
            _shellId = shellId;
        }

        /// <summary>
        /// The aggregator the tree publishes its changes on.
        /// </summary>
        public IEventAggregator EventAggregator => _eventAggregator;

        /// <summary>
        /// The id of the project shell that holds this tree.
        /// </summary>
        public Guid ShellId => _shellId;

        /// <summary>
        /// The tree's root nodes.
        /// </summary>
        public ObservableCollection<TreeViewModel> ProjectTree => _projectTree;

        /// <summary>
        /// The saved sort order of the tree's entities, by entity id.
        /// </summary>
        public ProjectTreeSortInfo ProjectTreeSortInfo => _projectTreeSortInfo;
    }
}
