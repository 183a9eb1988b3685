/*
 * Extends the model-lock query of IMinimalStructureService with a settable AuditManager and with
 * updating and auditing of structure order dispositions.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
	public interface IMinimalAuditStructureService : IMinimalStructureService
	{
		AuditManager AuditManager { get; set; }

		/// <summary>
		/// Takes both transactions and a Guid-to-Guid dictionary, and returns a list of structures.
		/// </summary>
		List<Structure> UpdateOrderDisposition(OrderTransaction versionedTransaction, OrderTransaction orderTransaction, IDictionary<Guid, Guid> mappedIds);

		/// <summary>
		/// This overload defaults oldValue to None and askReasonRequired to false. The structure
		/// overload below needs both arguments.
		/// </summary>
		void AuditStructureOrderDisposition(OrderTransaction orderTransaction, StructureOrderDispositionType oldValue = StructureOrderDispositionType.None, bool askReasonRequired = false);
		void AuditStructureOrderDisposition(Structure structure, StructureOrderDispositionType oldValue, bool askReasonRequired);
	}
}
