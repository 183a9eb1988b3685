/*
 * Backs the Insert ribbon group with four commands that add materials, services, auto-add
 * services, and quick-add materials and services. Each command delegates both its action and its
 * enabled state to a service. The constructor gives the product item structures service and the
 * product services service the same AuditManager and a newly created StructureWrapper, so inserts
 * from either land in the one history container this class exposes. Each controller selection
 * change makes all four commands re-query their enabled state and re-announces the lock state.
 * Cleanup disposes the audit manager and removes the subscription.
 */
using System;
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
    public class InsertGroupViewModel : RestrictableViewModel, ICleanupable, IHistoryRecordsContainerProvider
    {
        private readonly ProductServicesService _productServicesService;
        private readonly IProductItemStructuresService _productItemStructuresService;
        private readonly AutoAddItemService _autoAddItemService;
        private readonly AuditManager _auditManager;
        private readonly StructureWrapper _auditStructureWrapper;

        private readonly DelegateCommand _addMaterialCommand;
        private readonly DelegateCommand _addServiceCommand;
        private readonly DelegateCommand _addAutoAddServicesCommand;
        private readonly DelegateCommand _addQuickAddMaterialsAndServicesCommand;

        public InsertGroupViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService, ProductServicesService productServicesService, IProductItemStructuresService productItemStructuresService, AutoAddItemService autoAddItemService, AuditManager auditManager)
            : base(controller, structureService, eventAggregator)
        {
            _productServicesService = productServicesService;
            _productItemStructuresService = productItemStructuresService;
            _autoAddItemService = autoAddItemService;
            _auditManager = auditManager;

            // One wrapper instance is shared by both services and exposed through
            // AuditStructureWrapper, so all three refer to the same object.
            _auditStructureWrapper = new StructureWrapper();
            _productItemStructuresService.AuditManager = _auditManager;
            _productItemStructuresService.AuditStructureWrapper = _auditStructureWrapper;
            _productServicesService.AuditManager = _auditManager;
            _productServicesService.AuditStructureWrapper = _auditStructureWrapper;

            _addMaterialCommand = new DelegateCommand(_productItemStructuresService.AddMaterial,
                _productItemStructuresService.CanAddMaterial);

            _addServiceCommand = new DelegateCommand(_productServicesService.AddService,
                _productServicesService.CanAddService);

            // This class gives the auto-add service no audit manager or wrapper; only the two
            // services above are wired to this container here.
            _addAutoAddServicesCommand = new DelegateCommand(_autoAddItemService.AddAutoAddServices,
                _autoAddItemService.CanAddAutoAddServices);

            _addQuickAddMaterialsAndServicesCommand = new DelegateCommand(_autoAddItemService.AddQuickAddMaterialsAndServices,
                _autoAddItemService.CanAddQuickAddMaterialsAndServices);

            // The controller keeps a reference to this instance through the handler until Cleanup
            // unsubscribes.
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

        public ICommand AddMaterialCommand => _addMaterialCommand;

        public ICommand AddServiceCommand => _addServiceCommand;

        public ICommand AddAutoAddServicesCommand => _addAutoAddServicesCommand;

        public ICommand AddQuickAddMaterialsAndServicesCommand => _addQuickAddMaterialsAndServicesCommand;

        public override void Cleanup()
        {
            // Base cleanup runs first, then the audit manager is disposed and the selection
            // handler removed.
            base.Cleanup();

            _auditManager.Dispose();
            Controller.SelectedObjectChanged -= UpdateCommands;
        }

        private void UpdateCommands(object sender, EventArgs e)
        {
            UpdateData();
        }

        private void UpdateData()
        {
            // Each RaiseCanExecuteChanged makes bound buttons call the matching service's Can
            // method again for the new selection.
            _addMaterialCommand.RaiseCanExecuteChanged();

            _addServiceCommand.RaiseCanExecuteChanged();

            _addAutoAddServicesCommand.RaiseCanExecuteChanged();

            _addQuickAddMaterialsAndServicesCommand.RaiseCanExecuteChanged();

            // Re-announces the base class's IsLockedOrRestricted so bindings read it again after
            // the selection change.
            OnPropertyChanged(nameof(IsLockedOrRestricted));
        }
    }
}
