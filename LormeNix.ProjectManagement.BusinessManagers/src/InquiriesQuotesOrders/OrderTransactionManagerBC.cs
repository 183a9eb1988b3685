using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of order transactions.
    /// </summary>
    public class OrderTransactionManagerBC : RootEntityManagerBC<OrderTransaction, OrderTransactionManagerBC>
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
    }
}
