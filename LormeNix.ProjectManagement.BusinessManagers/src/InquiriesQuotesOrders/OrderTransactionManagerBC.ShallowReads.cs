using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The order transaction manager's members the projects screens (part 182) call: shallow
    /// transactions read and realized, versions, time stamps and the transaction look-ups, each
    /// handed on to the order transaction controller (180) and its DAC (117).
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        private OrderTransactionDAC OrderTransactionDAC => (OrderTransactionDAC)DAC;

        private TResult Execute<TResult>(OrderTransactionBC.CustomFunction customFunction, params object[] parameters)
        {
            return new TransactionManager(DAC.DataContext).ExecuteCustomFunction<TResult, OrderTransaction>(customFunction, parameters);
        }

        /// <summary>
        /// Fills a shallow-loaded transaction (read with only part of its data) from its full record
        /// and marks it loaded; a transaction loaded in full is left as it is.
        /// </summary>
        public void RealizeShallowLoadedOrderTransaction(OrderTransaction orderTransaction)
        {
            if (orderTransaction == null || !orderTransaction.ShallowLoaded)
            {
                return;
            }

            var fullTransaction = (OrderTransaction)new TransactionManager(DAC.DataContext).Get(typeof(OrderTransaction), orderTransaction.Id, orderTransaction.DatabaseId);
            if (fullTransaction != null)
            {
                orderTransaction.FillShallowSelf(fullTransaction);
                orderTransaction.ShallowLoaded = false;
            }
        }

        /// <summary>
        /// The cached transaction, else the shallow one read from the database (its structures
        /// read shallow with it); null where there is none.
        /// </summary>
        public OrderTransaction GetShallowOrderTransactionIfNotFromCache(Guid orderTransactionId, long orderTransactionDbId)
        {
            OrderTransaction orderTransaction = Lookup(orderTransactionId);
            if (orderTransaction != null)
            {
                return orderTransaction;
            }

            return Execute<IEnumerable<EntitiesInMasterContainer>>(OrderTransactionBC.CustomFunction.GetShallowOT, orderTransactionDbId)
                .Where(c => c.EntityType == typeof(OrderTransaction))
                .SelectMany(c => c.Entities.OfType<OrderTransaction>())
                .FirstOrDefault();
        }

        /// <summary>
        /// The project's transactions: each one cached already as it is, the others shallow from
        /// the database (with the multi family structures and tracking points for a multi family project).
        /// </summary>
        public IEnumerable<OrderTransaction> GetShallowOrderTransactionIfNotFromCache(long projectDbId, bool isMultiFamilyProject)
        {
            return Execute<IEnumerable<EntitiesInMasterContainer>>(OrderTransactionBC.CustomFunction.GetShallowOTByProject, projectDbId, isMultiFamilyProject)
                .Where(c => c.EntityType == typeof(OrderTransaction))
                .SelectMany(c => c.Entities.OfType<OrderTransaction>())
                .Select(ot => Lookup(ot.Id) ?? ot)
                .ToList();
        }

        /// <summary>The versions saved of the transaction (those whose parent it is).</summary>
        public IEnumerable<OrderTransaction> GetVersionedTransactions(OrderTransaction orderTransaction)
        {
            return Execute<IEnumerable<OrderTransaction>>(OrderTransactionBC.CustomFunction.GetVersionedTransactions, orderTransaction.DatabaseId.Value);
        }

        /// <summary>The version of the transaction holding this status, with its time stamp; null where none.</summary>
        public Tuple<long, SqlBinary> GetIdOfVersionOfSameStatusIfExists(long orderTransactionDbId, Guid transactionStatusesId)
        {
            return Execute<Tuple<long, SqlBinary>>(OrderTransactionBC.CustomFunction.GetIdOfVersionOfSameStatusIfExists, orderTransactionDbId, transactionStatusesId);
        }

        /// <summary>Marks the transaction's whole hierarchy changed: its new time stamp (null where there is no such transaction).</summary>
        public SqlBinary UpdateTransactionTimeStamp(Guid orderTransactionId)
        {
            return OrderTransactionDAC.UpdateTransactionTimestamp(orderTransactionId);
        }

        /// <summary>Saves the name of a shallow-loaded transaction: its new time stamp.</summary>
        public SqlBinary UpdateShallowLoadedTransaction(OrderTransaction orderTransaction)
        {
            return OrderTransactionDAC.UpdateShallowLoadedTransaction(orderTransaction);
        }

        /// <summary>The database ids of the structures of these transactions.</summary>
        public IEnumerable<long> GetStructureIdsByTransactionIds(long[] orderTransactionDbIds)
        {
            return OrderTransactionDAC.GetStructureIdsByTransactionIds(orderTransactionDbIds);
        }

        /// <summary>The ids of the transaction's children that are locked with it.</summary>
        public Guid[] GetChildIdsThatCanBeLocked(long orderTransactionDbId)
        {
            return Execute<Guid[]>(OrderTransactionBC.CustomFunction.GetChildIdsThatCanBeLocked, orderTransactionDbId);
        }

        /// <summary>The ids and database ids of the transactions holding these structures.</summary>
        public IEnumerable<KeyValuePair<Guid, long>> GetOrderTransactionIdsByStructureDbIds(IEnumerable<long> structureDbIds)
        {
            return OrderTransactionDAC.GetOrderTransactionIdsByStructureDbIds(structureDbIds);
        }

        /// <summary>The names of the release transactions made from these quotes.</summary>
        public List<string> GetReleaseTransactionInfoByQuoteIds(IEnumerable<long> quoteDbIds)
        {
            return OrderTransactionDAC.GetReleaseTransactionInfoByQuoteIds(quoteDbIds);
        }

        /// <summary>What the customer owes on its transactions of the status configuration.</summary>
        public decimal GetTotalNetDueAmountForCustomer(Guid statusConfigurationBlocksId, Guid companyProfileBlockDetailsId)
        {
            return OrderTransactionDAC.GetTotalNetDueAmountForCustomer(statusConfigurationBlocksId, companyProfileBlockDetailsId);
        }

        /// <summary>Each structure of the transaction with its link status.</summary>
        public IEnumerable<Tuple<long, StructureLinkStatus>> GetStructuresLinkStatusByTransactionID(long orderTransactionDbId)
        {
            return Execute<IEnumerable<Tuple<long, StructureLinkStatus>>>(OrderTransactionBC.CustomFunction.GetStructuresLinkStatusByTransactionID, orderTransactionDbId);
        }

        /// <summary>The transaction's reference: the cached transaction's, else the one stored.</summary>
        public string GetOTReference(Guid orderTransactionId, long orderTransactionDbId)
        {
            OrderTransaction orderTransaction = Lookup(orderTransactionId);
            return orderTransaction != null
                ? orderTransaction.Reference
                : Execute<string>(OrderTransactionBC.CustomFunction.GetOTReference, orderTransactionDbId);
        }

        /// <summary>The project's transactions, each got through the cache.</summary>
        public IEnumerable<OrderTransaction> GetTransactionsByProjects_Id(long projectDbId)
        {
            return OrderTransactionDAC.GetTransactionIdsByProjects_Id(projectDbId)
                .Select(pair => Get(pair.Key, pair.Value))
                .Where(ot => ot != null);
        }

        /// <summary>The items of the transaction's structures (each structure's items read where not yet read).</summary>
        public IEnumerable<Item> GetItems(OrderTransaction orderTransaction)
        {
            var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            return orderTransaction.Structures.SelectMany(structure => structureManagerBC.GetItems(structure)).ToList();
        }

        /// <summary>The transaction's structure of this id; null where it has none.</summary>
        public Structure GetStructureFromOrderTransaction(Guid structureId, OrderTransaction orderTransaction)
        {
            return orderTransaction.Structures.FirstOrDefault(structure => structure.Id == structureId);
        }

        /// <summary>The transaction's structure that holds the item of this id; null where none does.</summary>
        public Structure GetStructureFromItemId(OrderTransaction orderTransaction, Guid itemId)
        {
            var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            return orderTransaction.Structures.FirstOrDefault(structure => structureManagerBC.GetItems(structure).Any(item => item.Id == itemId));
        }

        /// <summary>The transaction that holds the structure (got through the cache); null for no structure.</summary>
        public OrderTransaction GetOrderTransactionByStructure(Structure structure)
        {
            return structure == null ? null : Get(structure.TransactionsId, structure.TransactionsDbId);
        }

        /// <summary>The id and database id of the transaction holding the entity of this database id and business object type.</summary>
        public KeyValuePair<Guid, long>? GetOrderTransactionIdByEntityIdAndType(long entityDbId, BusinessObjectType entityType)
        {
            return GetOrderTransactionIdByEntity(entityDbId, entityType.ToString());
        }
    }

    public partial interface IOrderTransactionManagerBC
    {
        void RealizeShallowLoadedOrderTransaction(OrderTransaction orderTransaction);

        OrderTransaction GetShallowOrderTransactionIfNotFromCache(Guid orderTransactionId, long orderTransactionDbId);

        IEnumerable<OrderTransaction> GetVersionedTransactions(OrderTransaction orderTransaction);

        Tuple<long, SqlBinary> GetIdOfVersionOfSameStatusIfExists(long orderTransactionDbId, Guid transactionStatusesId);

        SqlBinary UpdateTransactionTimeStamp(Guid orderTransactionId);

        SqlBinary UpdateShallowLoadedTransaction(OrderTransaction orderTransaction);

        IEnumerable<OrderTransaction> GetTransactionsByProjects_Id(long projectDbId);

        KeyValuePair<Guid, long>? GetOrderTransactionIdByEntityIdAndType(long entityDbId, BusinessObjectType entityType);

        Structure GetStructureFromOrderTransaction(Guid structureId, OrderTransaction orderTransaction);
    }
}
