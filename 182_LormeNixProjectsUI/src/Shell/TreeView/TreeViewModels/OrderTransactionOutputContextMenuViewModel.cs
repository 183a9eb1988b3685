/*
 * Builds an output submenu for one order transaction, with one item for each
 * OrderTransactionOutputView value: export, import and force check-in. Export and import first ask
 * the projects controller to save the shell, and they go ahead only if that save returns true.
 * Force check-in calls RemoteUserService directly. Can-execute comes from ImportExportService for
 * the first two items and from RemoteUserService, using the facility id, for force check-in. All
 * collaborators are stored in readonly fields before the constructor builds the items.
 */
using LormeNix.Common.UI.ViewModel;
using LormeNix.Projects.UI.Services;
using Prism.Commands;
using System;
using System.Linq;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Fusion.Resources;
using Resource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// Represents the context menu for exporting an order transaction from the Projects Tree.
    /// </summary>
    public class OrderTransactionOutputContextMenuViewModel : ContextMenuViewModel
    {
        private readonly IProjectsController _projectsController;
        private readonly RemoteUserService _remoteUserService;
        private readonly ImportExportService _importExportService;
        /// <summary>
        /// Passed to ForceCheckIn when that item runs.
        /// </summary>
        private readonly Guid _shellId;
        /// <summary>
        /// Nullable, and used only by the can-execute check of the force check-in item.
        /// </summary>
        private readonly Guid? _facilityId;
        private readonly OrderTransaction _orderTransaction;
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionOutputContextMenuViewModel"/> class.
        /// </summary>
        /// <param name="displayName"></param>
        /// <param name="projectsController"></param>
        /// <param name="remoteUserService"></param>
        /// <param name="importExportService"></param>
        /// <param name="shellId">Identifier for the shell view</param>
        /// <param name="orderTransaction"></param>
        /// <param name="facilityId">Facility identifier.</param>
        public OrderTransactionOutputContextMenuViewModel(string displayName, IProjectsController projectsController,
            RemoteUserService remoteUserService, ImportExportService importExportService,
            Guid shellId, OrderTransaction orderTransaction, Guid? facilityId) : base(displayName)
        {
            _projectsController = projectsController;
            _remoteUserService = remoteUserService;
            _importExportService = importExportService;
            _shellId = shellId;
            _facilityId = facilityId;
            _orderTransaction = orderTransaction;
            // Runs last because the command lambdas read the fields assigned above.
            CreateSubmenuItems();
        }

        /// <summary>
        /// Create submenu items.
        /// </summary>
        private void CreateSubmenuItems()
        {
            // The values come sorted by their underlying numbers, which sets the menu order.
            var outputViews = Enum.GetValues(typeof(OrderTransactionOutputView)).Cast<OrderTransactionOutputView>();
            foreach (var outputView in outputViews)
            {
                ContextMenuViewModel menuItem = null;
                if (outputView == OrderTransactionOutputView.Export)
                {
                    // Goes through the Export wrapper rather than calling the service directly, so
                    // the shell save runs first. Neither the check nor the export receives the
                    // transaction.
                    menuItem = new ContextMenuViewModel(Resource.ProjectTree_ExportTransaction, new DelegateCommand(() => Export(), () => _importExportService.CanExportOrderTransaction()), outputView);
                }
                else if (outputView == OrderTransactionOutputView.Import)
                {
                    menuItem = new ContextMenuViewModel(Resource.ProjectTree_ImportTransaction, new DelegateCommand(() => Import(), () => _importExportService.CanImportOrderTransaction()), outputView);
                }
                else if (outputView == OrderTransactionOutputView.ForceCheckIn)
                {
                    // ForceCheckIn receives the transaction and shell id, while its can-execute
                    // check receives the transaction and the facility id.
                    menuItem = new ContextMenuViewModel(Resource.ProjectTree_ForceUnlock, new DelegateCommand(() => _remoteUserService.ForceCheckIn(_orderTransaction, _shellId), () => _remoteUserService.CanForceCheckIn(_orderTransaction, _facilityId)), outputView);
                }
                SubmenuItems.Add(menuItem);
            }
        }

        /// <summary>
        /// Exports this instance.
        /// </summary>
        private void Export()
        {
            // If ExecuteShellSave returns false, the export is skipped without any message.
            var canSave = _projectsController.ExecuteShellSave(false);
            if (canSave)
            {
                _importExportService.ExportOrderTransaction();
            }
        }

        /// <summary>
        /// Imports this instance.
        /// </summary>
        private void Import()
        {
            // Uses the same save gate as Export, so an import starts only after a successful shell
            // save.
            var canSave = _projectsController.ExecuteShellSave(false);
            if (canSave)
            {
                _importExportService.ImportOrderTransaction(null, false);
            }                    
        }
    }
}
