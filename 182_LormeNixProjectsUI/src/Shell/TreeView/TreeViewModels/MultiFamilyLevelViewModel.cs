using System.ComponentModel;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using Prism.Events;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// Tree node for one multi family level of a project (the project tree builder makes it; the
    /// synchronization behavior finds the level of an order transaction through it).
    /// </summary>
    public class MultiFamilyLevelViewModel : TreeViewModel
    {
        private readonly MultiFamilyLevel _level;
        private readonly Project _project;
        private readonly IEventAggregator _eventAggregator;
        private readonly IStructureManagerBC _structureManagerBC;

        public MultiFamilyLevelViewModel(MultiFamilyLevel level, TreeViewModel parent, Project project, IEventAggregator eventAggregator, IStructureManagerBC structureManagerBC)
            : base(level, parent)
        {
            _level = level;
            _project = project;
            _eventAggregator = eventAggregator;
            _structureManagerBC = structureManagerBC;
        }

        /// <summary>
        /// The level the node shows.
        /// </summary>
        public MultiFamilyLevel Level => _level;

        /// <summary>
        /// The project the level belongs to.
        /// </summary>
        public Project Project => _project;

        /// <summary>
        /// The name of the level.
        /// </summary>
        public string Name => _level.Name;

        /// <summary>
        /// The structures' manager, with which the level's structures are read.
        /// </summary>
        public IStructureManagerBC StructureManagerBC => _structureManagerBC;

        /// <summary>
        /// The shell's event aggregator.
        /// </summary>
        public IEventAggregator EventAggregator => _eventAggregator;

        public override object GetModel() => _level;

        protected override void InitializeEvents()
        {
            // A rename of the level refreshes the node's name.
            EventManager.AddPropertyChangedListener(_level, OnLevelPropertyChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventManager.RemoveListeners(_level);
            }

            base.Dispose(disposing);
        }

        private void OnLevelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MultiFamilyLevel.Name))
            {
                OnPropertyChanged(nameof(Name));
            }
        }
    }
}
