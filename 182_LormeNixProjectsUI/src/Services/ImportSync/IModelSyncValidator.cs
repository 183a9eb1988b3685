/*
 * Declares checks on whether a structure may be synced and the audit-then-sync action, and extends
 * IAuditStructureService. Each member has a parameterless overload, which can only work from state
 * held by the implementation, and an overload that receives the structure and its context
 * explicitly.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface IModelSyncValidator : IAuditStructureService
    {
        bool CanSyncStructure();

        /// <summary>
        /// Takes an IModelStructure and an IPermissionFacility, which are narrower types than the
        /// Structure and Facility taken by AuditThenSyncStructure.
        /// </summary>
        bool CanSyncStructure(IModelStructure structure, IPermissionFacility facility);

        void AuditThenSyncStructure(Structure structure, OrderTransaction orderTransaction, Facility facility);

        void AuditThenSyncStructure();
    }
}
