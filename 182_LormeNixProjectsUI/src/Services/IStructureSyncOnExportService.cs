/*
 * Takes the out-of-sync structures and their order transaction, and returns a bool.
 */
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
	public interface IStructureSyncOnExportService
	{
		bool SyncExportStructures(IEnumerable<Structure> structuresOutOfSync, OrderTransaction orderTransaction);
	}
}
