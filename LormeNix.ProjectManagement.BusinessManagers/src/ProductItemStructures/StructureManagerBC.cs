using System.Collections.Generic;
using System.Linq;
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
        /// The items of a structure, in a list of their own (the screens keep it as the structure's
        /// original items and hand it to the export).
        /// </summary>
        public List<Item> GetItems(BaseEntity structure)
        {
            return ((Structure)structure).Items.ToList();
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
