/*
 * Declares processing of order transaction reference and status changes, refreshing of file
 * locations, updating of child references, and a win/loss dialog.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.ViewModels.BaseModels.StructureTreeModels;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
	public interface ITransactionCommonService
	{
		void ProcessOrderTransactionReferenceChange(OrderTransaction orderTransaction, Facility facility);
		/// <summary>
		/// Takes the source, previous and new transactions together with a Guid-to-Guid dictionary.
		/// ShowWinLossDialog and UpdateOrderDisposition take the same dictionary type.
		/// </summary>
		void ProcessOrderTransactionStatusChange(OrderTransaction sourceTransaction, OrderTransaction previousVersion, OrderTransaction newVersion, Facility facility, IDictionary<Guid, Guid> mappedIds);
		void RefreshFileLocations(OrderTransaction orderTransaction);
		void UpdateTransactionChildReferences(OrderTransaction orderTransaction, string previousTransactionReference);
		/// <summary>
		/// Returns a bool and hands back, through the out list, the structures to remove.
		/// </summary>
		bool ShowWinLossDialog(OrderTransaction orderTransaction, OrderTransaction versionedTransaction, IDictionary<Guid, Guid> mappedIds, out List<Structure> structuresToRemove);
	}
}
