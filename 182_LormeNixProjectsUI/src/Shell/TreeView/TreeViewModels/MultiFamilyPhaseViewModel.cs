using System.ComponentModel;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using Prism.Events;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// Tree node for one multi family phase of a project (the project tree builder makes it; the
    /// synchronization behavior finds the phase of an order transaction through it).
    /// </summary>
    public class MultiFamilyPhaseViewModel : TreeViewModel
    {
        private readonly MultiFamilyPhase _phase;
        private readonly Project _project;
        private readonly IEventAggregator _eventAggregator;
        private readonly IMultiFamilyLevelManagerBC _multiFamilyLevelManagerBC;
        private readonly IStructureManagerBC _structureManagerBC;

        public MultiFamilyPhaseViewModel(MultiFamilyPhase phase, TreeViewModel parent, Project project, IEventAggregator eventAggregator, IMultiFamilyLevelManagerBC multiFamilyLevelManagerBC, IStructureManagerBC structureManagerBC)
            : base(phase, parent)
        {
            _phase = phase;
            _project = project;
            _eventAggregator = eventAggregator;
            _multiFamilyLevelManagerBC = multiFamilyLevelManagerBC;
            _structureManagerBC = structureManagerBC;
        }

        /// <summary>
        /// The phase the node shows.
        /// </summary>
        public MultiFamilyPhase Phase => _phase;

        /// <summary>
        /// The project the phase belongs to.
        /// </summary>
        public Project Project => _project;

        /// <summary>
        /// The name of the phase.
        /// </summary>
        public string Name => _phase.Name;

        /// <summary>
        /// The levels' manager, with which the phase's levels are read and kept.
        /// </summary>
        public IMultiFamilyLevelManagerBC MultiFamilyLevelManagerBC => _multiFamilyLevelManagerBC;

        /// <summary>
        /// The structures' manager, with which the phase's structures are read.
        /// </summary>
        public IStructureManagerBC StructureManagerBC => _structureManagerBC;

        /// <summary>
        /// The shell's event aggregator.
        /// </summary>
        public IEventAggregator EventAggregator => _eventAggregator;

        public override object GetModel() => _phase;

        protected override void InitializeEvents()
        {
            // A rename of the phase refreshes the node's name.
            EventManager.AddPropertyChangedListener(_phase, OnPhasePropertyChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventManager.RemoveListeners(_phase);
            }

            base.Dispose(disposing);
        }

        private void OnPhasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MultiFamilyPhase.Name))
            {
                OnPropertyChanged(nameof(Name));
            }
        }
    }
}
