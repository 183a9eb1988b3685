using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The parents of a set, as the projects screens (part 182) read them: the set or structure
    /// that holds it and its order transaction, through their managers (cached ones first).
    /// </summary>
    public partial class SetManagerBC
    {
        /// <summary>The set that holds the set, else its structure; null where neither can be had.</summary>
        public static BaseEntity GetParentOfSet(Set set)
        {
            if (set == null)
            {
                return null;
            }

            if (set.IsChildOfSet)
            {
                return ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>().Get(set.SetParentId.Value, set.SetParentDbId);
            }

            return ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(set.StructureId, set.StructureDbId);
        }

        /// <summary>The order transaction that holds the set.</summary>
        public static OrderTransaction GetOrderTransactionBySet(Set set)
        {
            return set == null
                ? null
                : ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(set.OrderTransactionId, set.OrderTransactionDbId);
        }
    }
}
