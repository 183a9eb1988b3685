using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of order transactions.
    /// </summary>
    public partial class OrderTransactionManagerBC : RootEntityManagerBC<OrderTransaction, OrderTransactionManagerBC>, IOrderTransactionManagerBC
    {
        protected override bool Realize(OrderTransaction entity)
        {
            return true;
        }

        /// <summary>
        /// Whether the structures of the order transaction that have a model all have the same
        /// model (so their models can be taken together); false for no order transaction.
        /// </summary>
        public static bool AreAllStructuresWithAModelLinkedToTheSameModel(OrderTransaction orderTransaction)
        {
            return orderTransaction != null
                && orderTransaction.Structures.Where(s => s.ModelId.HasValue).Select(s => s.ModelId.Value).Distinct().Count() <= 1;
        }

        /// <summary>
        /// The id and database id of the order transaction that holds the entity with this database
        /// id and type name (the order transaction controller's lookup); null where there is none.
        /// </summary>
        public static KeyValuePair<Guid, long>? GetOrderTransactionIdByEntity(long entityDbId, string entityType)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<KeyValuePair<Guid, long>?, OrderTransaction>(
                OrderTransactionBC.CustomFunction.GetOrderTransactionIdByEntity, entityDbId, entityType);
        }
        /// <summary>
        /// The database ids of the historic transactions (parents) of the project's order
        /// transactions, read from the database; once for each child transaction.
        /// </summary>
        public List<long> GetHistoricTransactionIdsByProjects_Id(long projectDbId)
        {
            return ((OrderTransactionDAC)DAC).GetHistoricTransactionIdsByProjects_Id(projectDbId);
        }

        /// <summary>
        /// A copy of the order transaction to edit, found by its database id (and its id where the
        /// caller knows it), with whether another user or program holds a lock on it
        /// (<paramref name="isLocked"/>, asked only with <paramref name="checkLock"/>: the look-ups
        /// that only read pass false). With <paramref name="realizeChildren"/> the structures' items
        /// are read before the copy is made, so the copy carries them; with
        /// <paramref name="useCache"/> a transaction already read is copied as it is, else it is
        /// read again. Null where there is no such transaction. With <paramref name="includeReferences"/>
        /// the parts of a transaction read in part (a shallow read) are read before the copy;
        /// with <paramref name="performLock"/> the transaction is locked for the current user
        /// (<paramref name="isLocked"/> where another holds it); with
        /// <paramref name="updateTimeStamp"/> its stored timestamp is renewed and the copy takes it;
        /// with <paramref name="updateStructures"/> or <paramref name="checkStructuresPricing"/> the
        /// structures' items (with their pricing) are read whatever <paramref name="realizeChildren"/>
        /// says, and with <paramref name="updateStructures"/> their volumes and weights are worked
        /// out again.
        /// </summary>
        public OrderTransaction GetClonedOrderTransaction(long databaseId, out bool isLocked, Guid id = default(Guid), bool checkLock = true, bool realizeChildren = true, bool useCache = true,
            bool includeReferences = false, bool updateTimeStamp = false, bool performLock = false, bool updateStructures = false, bool checkStructuresPricing = false)
        {
            isLocked = false;
            OrderTransaction orderTransaction = useCache ? Get(id, databaseId) : (OrderTransaction)new TransactionManager(DAC.DataContext).Get(typeof(OrderTransaction), id, databaseId);
            if (orderTransaction == null)
            {
                return null;
            }

            if (checkLock)
            {
                EntityLock entityLock = LockHelper.GetEntityLock(new[] { orderTransaction.Id });
                isLocked = entityLock != null && entityLock.IsLocked && !entityLock.IsLockOwnerCurrentUser;
            }

            if (performLock)
            {
                EntityLock entityLock = LockHelper.LockEntity(orderTransaction.Id, string.Empty, typeof(OrderTransaction));
                isLocked = isLocked || (entityLock != null && entityLock.IsLocked && !entityLock.IsLockOwnerCurrentUser);
            }

            if (includeReferences)
            {
                RealizeShallowLoadedOrderTransaction(orderTransaction);
            }

            if (realizeChildren || updateStructures || checkStructuresPricing)
            {
                var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
                foreach (Structure structure in orderTransaction.Structures)
                {
                    var items = structureManagerBC.GetItems(structure).ToList();
                    if (updateStructures)
                    {
                        items.ForEach(ItemManagerBC.CalculateVolumesAndWeight);
                    }
                }
            }

            var clone = (OrderTransaction)orderTransaction.Clone();
            if (updateTimeStamp)
            {
                clone.TimeStamp = UpdateTransactionTimeStamp(clone.Id);
                orderTransaction.TimeStamp = clone.TimeStamp;
            }

            return clone;
        }
    }
}
