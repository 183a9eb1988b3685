/*
 * Declares deletion of project tree entities with permission checks and audit support. CanDelete
 * and Delete each have two overloads: one taking a controller, and one taking an explicit entity,
 * transaction and shell id. The audit manager and the delete operation wrapper are settable
 * properties.
 */
using System.Collections.Generic;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;

namespace LormeNix.Projects.UI.Services
{
	public interface IProjectTreeDeleteService
	{
		GenericOperationWrapper AuditDeleteOperationWrapper { get; set; }
		AuditManager AuditManager { get; set; }

		/// <summary>
		/// Returns HistoryRecord items for the entity. It also takes a nullable database id and a
		/// reference string.
		/// </summary>
		IEnumerable<HistoryRecord> AuditingDelete(BaseEntity entityToDelete, long? databaseId, string reference);
		bool CanDelete(IProjectsController controller);
		/// <summary>
		/// outputPermissionErrorMessage defaults to false, as does suppressWarningMessage on the
		/// matching Delete overload.
		/// </summary>
		bool CanDelete(BaseEntity entityToDelete, OrderTransaction orderTransaction, 
			System.Guid shellId, bool outputPermissionErrorMessage = false);
		bool CanDeleteTractQuote(BaseEntity entityToDelete);
		bool Delete(IProjectsController controller);
        bool Delete(BaseEntity entityToDelete, OrderTransaction orderTransaction, System.Guid shellId, bool suppressWarningMessage = false);
        bool DeleteAutoAddedItem(Item item, OrderTransaction orderTransaction, System.Guid shellId);
    }
}
