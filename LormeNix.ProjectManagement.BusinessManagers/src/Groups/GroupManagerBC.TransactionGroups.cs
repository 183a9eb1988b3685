using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.Groups;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The saves of a transaction's invoice and supplier groups as the projects shell (part 182)
    /// calls them: inserted (and added to the edited transaction) when new, else updated, with the
    /// history records given; an invoice group's purchase order numbers stored by the group
    /// controller (180) against those stored before.
    /// </summary>
    public partial class GroupManagerBC
    {
        /// <summary>
        /// Saves the invoice group and then the purchase order numbers it now names: those added
        /// to it and those taken from it since the stored ones.
        /// </summary>
        public IEnumerable<BrokenRule> SaveInvoiceGroup(InvoiceGroup invoiceGroup, OrderTransaction orderTransaction, IEnumerable<HistoryRecord> historyRecords)
        {
            var brokenRules = SaveTransactionGroup(invoiceGroup, orderTransaction, historyRecords, out bool wasNew);
            if (brokenRules.Any())
            {
                return brokenRules;
            }

            long[] current = invoiceGroup.PurchaseOrderNumbers.Where(po => po.DatabaseId.HasValue).Select(po => po.DatabaseId.Value).ToArray();
            long[] stored = wasNew
                ? new long[0]
                : (Execute<IEnumerable<long>>(GroupBC.CustomFunction.GetInvoiceGroupPurchaseOrderNumbers, invoiceGroup.DatabaseId.Value) ?? Enumerable.Empty<long>()).ToArray();
            long[] added = current.Except(stored).ToArray();
            long[] removed = stored.Except(current).ToArray();
            if (added.Any() || removed.Any())
            {
                Execute<object>(GroupBC.CustomFunction.SaveInvoiceGroupPurchaseOrderNumbers, invoiceGroup, added, removed);
            }

            return brokenRules;
        }

        /// <summary>Saves the supplier group.</summary>
        public IEnumerable<BrokenRule> SaveSupplierGroup(SupplierGroup supplierGroup, OrderTransaction orderTransaction, IEnumerable<HistoryRecord> historyRecords)
        {
            return SaveTransactionGroup(supplierGroup, orderTransaction, historyRecords, out _);
        }

        private List<BrokenRule> SaveTransactionGroup(Group group, OrderTransaction orderTransaction, IEnumerable<HistoryRecord> historyRecords, out bool wasNew)
        {
            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            historyRecords = historyRecords ?? Enumerable.Empty<HistoryRecord>();
            wasNew = !group.DatabaseId.HasValue;
            if (!wasNew)
            {
                return Update(group, historyRecords);
            }

            List<BrokenRule> brokenRules = Insert(group, historyRecords);
            if (!brokenRules.Any() && orderTransaction != null)
            {
                AddGroupToParent(group, orderTransaction);
            }

            return brokenRules;
        }
    }
}
