using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The manager controller of structures.
    /// </summary>
    public partial class StructureManagerBC : RootEntityManagerBC<Structure, StructureManagerBC>, IStructureManagerBC
    {
        protected override bool Realize(Structure entity)
        {
            return true;
        }

        /// <summary>
        /// The items of a structure.
        /// </summary>
        public IEnumerable<Item> GetItems(BaseEntity structure)
        {
            return ((Structure)structure).Items;
        }

        /// <summary>
        /// The order transaction that holds the structure.
        /// </summary>
        public static OrderTransaction GetOrderTransaction(Structure structure)
        {
            return ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId);
        }
    }
}
