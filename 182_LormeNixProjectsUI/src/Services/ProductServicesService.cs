using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Views.Products;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.Resources;
using System.Windows;
using Unity;
using Unity.Resolution;
using Prism.Events;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Foundation.Units;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Service for a product option that contains services.
    /// </summary>
    public sealed class ProductServicesService : AuditStructureService
    {
        #region Fields

        /// <summary>
        /// The container.
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// The event aggregator.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        private readonly IManualAudit _manualAudit;

        #endregion Fields

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductServicesService" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="controller">The controller.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="filepathService">The filepath service.</param>
        /// <param name="manualAudit">The manual audit</param>
        /// <param name="businessOrganizationConfigurationService">The business organization configuration service.</param>
        /// <param name="securityAPI">The security API.</param>
        /// <param name="importSyncService">The import sync service.</param>
        public ProductServicesService(
                IUnityContainer container,
                IProjectsController controller,
                IEventAggregator eventAggregator,
                FilepathService filepathService,
                IManualAudit manualAudit,
                IBusinessOrganizationConfigurationService businessOrganizationConfigurationService,
                LormeNix.Infrastructure.Entity.ISecurityAPI securityAPI,
                IImportSyncService importSyncService)
            : base(filepathService, controller, securityAPI, importSyncService, businessOrganizationConfigurationService)
        {
            this._container = container;
            this._eventAggregator = eventAggregator;
            _manualAudit = manualAudit;
        }

        #endregion Constructor(s)

        #region Methods

        /// <summary>
        /// Adds the service.
        /// </summary>
        public void AddService()
        {
            // Can we add this service?
            if (this.CanAddService() && _controller.ExecuteShellSave(false))
            {
                // If audit tracking is available, perform the manual audit.
                HistoryRecord availableRecord = null;
                // Audit tracking is optional; when the manager or wrapper is absent the dialog
                // opens without any audit record.
                if (_auditManager != null && _auditStructureWrapper != null)
                {
                    // The structure is fetched once so the entity and its database id come from
                    // the same object.
                    Structure itemStructure = GetStructure();
                    _auditStructureWrapper.SetAuditTrackingInfo(itemStructure,
                                                         itemStructure.DatabaseId,
                                                         GetAuditContextInfoReferenceForStructure(GetOrderTransaction(), itemStructure),
                                                         _controller.CachedCurrentProject.FacilityId);
                    // The wrapper carries the property name only while the manual audit runs, so
                    // the audit prompt can show which action is being recorded.
                    _auditStructureWrapper.AddServices = Resource.Project_AddServicesPropertyName;
                    var auditResult = _manualAudit.PerformManualAuditResult(_auditManager, true);
                    // Cleared right after the audit call so the marker applies only to this one
                    // manual audit and does not leak into later audits of the same wrapper.
                    _auditStructureWrapper.AddServices = null;
                    // A failed or cancelled audit stops the whole action before the selection
                    // dialog opens, so no service can be added without the audit step.
                    if (!auditResult.IsSuccess)
                    {
                        return;
                    }

                    // A successful audit may return no record; then nothing is written after the
                    // dialog closes, even if a service is chosen.
                    if (auditResult.Record != null) 
                    {
                        availableRecord = auditResult.Record;
                        // The record is kept locally and the manager's pending records are
                        // cleared, so the entry is stored only once, through the insert after the
                        // dialog, and only if the user confirms.
                        _auditManager.ClearHistoryRecords();
                    }                    
                }

                // Instantiate the selection window.
                var parameter = new ParameterOverride("parentEntity", (BaseEntity)(object)base.GetSourceItemContainer());       
                ServiceSelectionWindow wSelection =
                        _container.Resolve<ServiceSelectionWindow>(parameter);
                // Owning the dialog by the active window keeps it modal over that window rather
                // than over the main shell.
                wSelection.Owner = this.FindActiveWindow();
                // ShowDialog returns a nullable bool; only an explicit true counts as
                // confirmation, so closing the window records nothing.
                if (wSelection.ShowDialog() == true && availableRecord != null)
                {
                    // Written as "<property name>: <service name>", so the history entry names the
                    // service the user picked.
                    availableRecord.NewValue = string.Format("{0}: {1}", Resource.Project_AddServicesPropertyName, wSelection.ViewModel.TransactionService.Name);
                    new CommonService().Insert(availableRecord);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can add a service.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can add a service; otherwise, <c>false</c>.
        /// </returns>
        public bool CanAddService()
        {
            // Adding a service follows the same permission rule as adding any item to the
            // container.
            return this.CanAddItemToContainer();
        }

        #endregion Methods
    }
}
