/*
 * Backs the CostingPricingGroup ribbon group with two commands: one recalculates cost through the
 * price service, the other aggregates items through the product item structures service. The
 * constructor creates a StructureWrapper and hands it, with the injected AuditManager, to the
 * structures service. The same pair goes to every cost recalculation, so audit records end up in
 * the manager this class exposes as its history container. On each controller selection change,
 * both commands re-query their enabled state and the lock state is re-announced. Cleanup disposes
 * the audit manager and drops the subscription.
 */
using System.Windows.Input;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Services;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    public class CostingPricingGroupViewModel : RestrictableViewModel, ICleanupable, IHistoryRecordsContainerProvider
    {
        private readonly IProductItemStructuresService _productItemStructuresService;
        private readonly PriceService _priceService;
        private readonly AuditManager _auditManager;
        private readonly StructureWrapper _auditStructureWrapper;

        private readonly DelegateCommand _recalculateCostCommand;
        private readonly DelegateCommand _addConsolidationCommand;

        public CostingPricingGroupViewModel(
            IProductItemStructuresService productItemStructuresService,
            IEventAggregator eventAggregator,
            IProjectsController controller,
            IStructureService structureService,
            PriceService priceService,
            AuditManager auditManager)
            : base(controller, structureService, eventAggregator)
        {
            _productItemStructuresService = productItemStructuresService;
            _priceService = priceService;
            _auditManager = auditManager;
            _auditStructureWrapper = new StructureWrapper();
            // These assignments overwrite whatever audit manager and wrapper the service held
            // before, so its later audit records go to this instance's manager.
            _productItemStructuresService.AuditManager = _auditManager;
            _productItemStructuresService.AuditStructureWrapper = _auditStructureWrapper;

            _addConsolidationCommand = new DelegateCommand(_productItemStructuresService.AggregateItems,
                _productItemStructuresService.CanAggregateItems);

            _recalculateCostCommand = new DelegateCommand(() => _priceService.RecalculateCost(Controller, _auditManager, _auditStructureWrapper),
                () => _priceService.CanRecalculateCost(Controller));

            Controller.SelectedObjectChanged += UpdateCommands;
        }

        public IHistoryRecordsContainer Container
        {
            get
            {
                return _auditManager;
            }
        }

        public StructureWrapper AuditStructureWrapper
        {
            get
            {
                return _auditStructureWrapper;
            }
        }

        public ICommand AddConsolidationCommand => _addConsolidationCommand;

        public ICommand RecalculateCostCommand => _recalculateCostCommand;

        public override void Cleanup()
        {
            base.Cleanup();

            // The audit manager is disposed here, so it must not be used after Cleanup.
            _auditManager.Dispose();
            Controller.SelectedObjectChanged -= UpdateCommands;
        }

        private void UpdateCommands(object sender, System.EventArgs e)
        {
            UpdateData();
        }

        private void UpdateData()
        {
            _recalculateCostCommand.RaiseCanExecuteChanged();

            _addConsolidationCommand.RaiseCanExecuteChanged();

            // IsLockedOrRestricted comes from the base class; raising its change lets bound
            // controls re-read it for the new selection.
            OnPropertyChanged(nameof(IsLockedOrRestricted));
        }
    }
}
