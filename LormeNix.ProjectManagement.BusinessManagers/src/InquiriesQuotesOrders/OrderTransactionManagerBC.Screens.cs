using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// More of the order transaction manager's members the projects screens (part 182) call: the
    /// working copies (clones) of transactions the open shells edit, items and shallow transactions
    /// looked up, a transaction's attachment folder, its assigned contacts and the uniqueness of a
    /// supplier group's reference within it.
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        private readonly List<OrderTransaction> _clonedOrderTransactions = new List<OrderTransaction>();

        /// <summary>
        /// The working copies of the transactions open for editing (one a transaction).
        /// </summary>
        public List<OrderTransaction> ClonedOrderTransactions => _clonedOrderTransactions;

        /// <summary>
        /// Keeps a working copy of a transaction, in place of the one kept for the same transaction.
        /// </summary>
        public void AddToClonedOrderTransactions(OrderTransaction clonedOrderTransaction)
        {
            if (clonedOrderTransaction == null)
            {
                return;
            }

            _clonedOrderTransactions.RemoveAll(clone => clone.Id == clonedOrderTransaction.Id);
            _clonedOrderTransactions.Add(clonedOrderTransaction);
        }

        /// <summary>
        /// Drops the transaction from the cache (and the references the cache holds to it), so it
        /// is read again the next time.
        /// </summary>
        public void RemoveOTFromCache(OrderTransaction orderTransaction)
        {
            if (orderTransaction != null)
            {
                Cache.RemoveAnyReference(orderTransaction.Id);
            }
        }

        /// <summary>The item of this id among the transaction's structures' items; null where none.</summary>
        public Item GetItemFromOrderTransaction(Guid itemId, OrderTransaction orderTransaction)
        {
            return orderTransaction == null ? null : GetItems(orderTransaction).FirstOrDefault(item => item.Id == itemId);
        }

        /// <summary>
        /// The transaction that holds the item (the cached one, else the one read); null for no
        /// item or no such transaction.
        /// </summary>
        public OrderTransaction GetByItem(Item item)
        {
            if (item == null || item.OrderTransactionId == Guid.Empty)
            {
                return null;
            }

            return Lookup(item.OrderTransactionId) ?? Get(item.OrderTransactionId);
        }

        /// <summary>
        /// The transactions of these ids: the cached one, else the one read from the database;
        /// ids with no transaction are left out.
        /// </summary>
        public IEnumerable<OrderTransaction> GetShallowOrderTransactions(IEnumerable<Guid> orderTransactionIds)
        {
            return orderTransactionIds.Select(id => Lookup(id) ?? Get(id)).Where(orderTransaction => orderTransaction != null).ToList();
        }

        /// <summary>
        /// The attachment folder of a transaction: under its project's folder, on the project
        /// facility's shared root, a folder named by the transaction's database id (its id before
        /// it is saved).
        /// </summary>
        public static DirectoryPath GenerateTransactionAttachmentFolderPath(OrderTransaction orderTransaction, Project project)
        {
            string folderName = orderTransaction.DatabaseId.HasValue ? orderTransaction.DatabaseId.Value.ToString() : orderTransaction.Id.ToString();
            string projectFolder = project.AttachmentPath?.RelativePath;
            string relativePath = string.IsNullOrEmpty(projectFolder) ? folderName : Path.Combine(projectFolder, folderName);
            return new DirectoryPath(project.Facility?.SharedRootPath, relativePath);
        }

        /// <summary>
        /// Assigns the contact to the transaction in the role given, unless it is assigned already;
        /// the first contact assigned is the primary one.
        /// </summary>
        public static void AddAssignedContact(OrderTransaction orderTransaction, Contact contact, string role = null)
        {
            if (orderTransaction == null || contact == null || orderTransaction.AssignedContacts.Any(assigned => assigned.ContactsId == contact.Id))
            {
                return;
            }

            var assignedContact = new AssignedContact(Guid.NewGuid())
            {
                ContactsId = contact.Id,
                OwnerId = orderTransaction.Id,
                OwnerType = OwnerType.OrderTransaction,
                OwnerDbId = orderTransaction.DatabaseId.GetValueOrDefault(),
                Role = role ?? string.Empty,
                IsPrimary = !orderTransaction.AssignedContacts.Any(),
            };
            orderTransaction.AssignedContacts.Add(assignedContact);
        }

        /// <summary>
        /// Whether no other supplier group of the transaction holds the reference (compared without
        /// case).
        /// </summary>
        public static bool IsSupplierGroupReferenceUnique(OrderTransaction orderTransaction, Group group, string reference)
        {
            if (orderTransaction == null || string.IsNullOrWhiteSpace(reference))
            {
                return true;
            }

            return !orderTransaction.SupplierGroups.Any(supplierGroup => supplierGroup.Id != group?.Id
                && string.Equals(supplierGroup.Reference, reference, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// After its structures were costed again, sums their pricing up to the transaction and
        /// works its own pricing fields out from the sum, with the transaction's pricing engine.
        /// </summary>
        public void SetTotalPriceForStructureRecost(IPricingEngine pricingEngine, OrderTransaction orderTransaction)
        {
            if (pricingEngine == null || orderTransaction == null)
            {
                return;
            }

            pricingEngine.SumPricingToOT(orderTransaction);
            pricingEngine.CalculateOTFields(orderTransaction);
        }

        /// <summary>
        /// The days left before the transaction expires under the status: the status's days to
        /// expiry counted from the day the transaction took its status (its creation where it has
        /// not changed status); none (0) once they have passed.
        /// </summary>
        public int CalculateNumberOfDaysUntilExpiration(OrderTransaction orderTransaction, Guid transactionStatusesId)
        {
            short daysToExpiry = new TransactionManager(DAC.DataContext).ExecuteCustomFunction<short, TransactionStatusBlockDetail>(
                TransactionStatusBlockDetailBC.CustomFunction.GetDaysToExpiry, transactionStatusesId);
            DateTime statusDate = (orderTransaction.StatusUpdatedDate ?? orderTransaction.CreatedDate).Date;
            int daysPassed = (DateTime.Today - statusDate).Days;
            return Math.Max(0, daysToExpiry - daysPassed);
        }
    }

    public partial interface IOrderTransactionManagerBC
    {
        List<OrderTransaction> ClonedOrderTransactions { get; }

        void AddToClonedOrderTransactions(OrderTransaction clonedOrderTransaction);

        void RemoveOTFromCache(OrderTransaction orderTransaction);

        Item GetItemFromOrderTransaction(Guid itemId, OrderTransaction orderTransaction);

        IEnumerable<OrderTransaction> GetShallowOrderTransactions(IEnumerable<Guid> orderTransactionIds);

        OrderTransaction Get(Guid id, long? databaseId, bool safe);

        void SetTotalPriceForStructureRecost(IPricingEngine pricingEngine, OrderTransaction orderTransaction);

        int CalculateNumberOfDaysUntilExpiration(OrderTransaction orderTransaction, Guid transactionStatusesId);

        List<BrokenRule> Insert(OrderTransaction entity);

        List<BrokenRule> Delete(OrderTransaction entity);
    }
}
