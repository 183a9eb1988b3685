using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// The structure service with the audit of a structure's order disposition (won, lost, gone
    /// with the order): the win/loss of a quote's structures is copied onto the transaction's
    /// historical version, and each change is recorded with the audit manager set beforehand.
    /// </summary>
    public class MinimalAuditStructureService : MinimalStructureService, IMinimalAuditStructureService
    {
        protected AuditManager _auditManager;

        public MinimalAuditStructureService(IFilepathService filepathService, ISecurityAPI securityAPI)
            : base(filepathService, securityAPI)
        {
        }

        public AuditManager AuditManager
        {
            get { return _auditManager; }
            set { _auditManager = value; }
        }

        /// <summary>
        /// Copies the order disposition of each structure of the transaction onto its counterpart
        /// in the historical version (mappedIds pairs the transaction's ids with the version's),
        /// and gives the structures that the customer did not take (lost): they do not go along
        /// with the order and the caller deletes them from it.
        /// </summary>
        public List<Structure> UpdateOrderDisposition(OrderTransaction versionedTransaction, OrderTransaction orderTransaction, IDictionary<Guid, Guid> mappedIds)
        {
            var lostStructures = new List<Structure>();
            if (orderTransaction == null)
            {
                return lostStructures;
            }

            foreach (Structure structure in orderTransaction.Structures)
            {
                if (versionedTransaction != null && mappedIds != null && mappedIds.TryGetValue(structure.Id, out Guid versionedId))
                {
                    Structure versionedStructure = versionedTransaction.Structures.FirstOrDefault(s => s.Id == versionedId);
                    if (versionedStructure != null)
                    {
                        versionedStructure.OrderDisposition = structure.OrderDisposition;
                    }
                }

                if (structure.OrderDisposition == StructureOrderDispositionType.Lost)
                {
                    lostStructures.Add(structure);
                }
            }

            return lostStructures;
        }

        /// <summary>
        /// Records the order disposition of each structure of the transaction.
        /// </summary>
        public void AuditStructureOrderDisposition(OrderTransaction orderTransaction, StructureOrderDispositionType oldValue, bool askReasonRequired)
        {
            if (orderTransaction == null)
            {
                return;
            }

            foreach (Structure structure in orderTransaction.Structures)
            {
                AuditStructureOrderDisposition(structure, oldValue, askReasonRequired);
            }
        }

        /// <summary>
        /// Records the change of the structure's order disposition from the old value with the audit
        /// manager (an unchanged disposition records nothing).
        /// </summary>
        public void AuditStructureOrderDisposition(Structure structure, StructureOrderDispositionType oldValue, bool askReasonRequired)
        {
            if (structure == null || _auditManager == null)
            {
                return;
            }

            StructureOrderDispositionType newValue = structure.OrderDisposition ?? StructureOrderDispositionType.None;
            if (newValue == oldValue)
            {
                return;
            }

            _auditManager.HistoryRecords.Add(new HistoryRecord
            {
                ChangedEntityDbId = structure.DatabaseId ?? 0,
                FacilityId = _auditManager.Auditor.FacilityIdResolver.ResolveFacilityId(),
                Description = $"{structure.Reference}: {nameof(Structure.OrderDisposition)}",
                EventTime = DateTime.Now,
                OldValue = oldValue.ToString(),
                NewValue = newValue.ToString(),
                UserName = Environment.UserName,
            });
        }
    }
}
