/*
 * Passes audit tracking state on to an import-sync service so that import work is audited against
 * a given structure. Before the hand-off, the audit structure wrapper is given tracking info for
 * that structure. The wrapper can also be read or replaced through a public property.
 */
using System;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.Projects.UI.Services.ImportSync;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Services
{
    public class AuditStructureService : StructureServiceBase, IAuditStructureService
    {
        public StructureWrapper AuditStructureWrapper
        {
            get { return _auditStructureWrapper; }
            set { _auditStructureWrapper = value; }
        }

        private readonly IImportSyncService _importSyncService;

        /// <summary>
        /// Protected, so only derived types can create it; the import-sync service is kept for
        /// later hand-off of audit state.
        /// </summary>
        protected AuditStructureService(IFilepathService filepathService, IProjectsController controller, ISecurityAPI securityAPI,
            IImportSyncService importSyncService, IBusinessOrganizationConfigurationService businessOrganizationConfigurationService)
            : base(filepathService, controller, businessOrganizationConfigurationService, securityAPI)
        {
            _importSyncService = importSyncService;
        }

        protected void SetImportSyncServiceAuditTrackingInfo(Structure structure)
        {
            // Uses the current order transaction and the facility of the controller's cached
            // current project.
            SetImportSyncServiceAuditTrackingInfo(structure, GetOrderTransaction(), _controller.CachedCurrentProject.FacilityId);
        }

        protected void SetImportSyncServiceAuditTrackingInfo(Structure structure, OrderTransaction orderTransaction, Guid facilityId)
        {
            // Each item is passed on only when present, so a null leaves the sync service's
            // existing value in place.
            if (_auditManager != null)
            {
                _importSyncService.AuditManager = _auditManager;
            }
            if (_auditStructureWrapper != null)
            {
                // Tracking info is set first, so the sync service receives a wrapper already tied
                // to this structure's database id and context reference.
                _auditStructureWrapper.SetAuditTrackingInfo(structure, structure.DatabaseId, GetAuditContextInfoReferenceForStructure(orderTransaction, structure), facilityId);
                _importSyncService.AuditStructureWrapper = _auditStructureWrapper;
            }
        }
    }
}
