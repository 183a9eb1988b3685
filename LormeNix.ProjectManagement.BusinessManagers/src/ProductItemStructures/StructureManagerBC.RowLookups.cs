using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The look-ups the dashboard's grid gadgets (part 144) make of a result row's structure.
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// Whether the structure (by its database id) of the transaction (by its database id) is
        /// checked out: the transaction's lock, read again from the server, is a checkout lock whose
        /// folder is the structure's model folder (as <see cref="IsStructureCheckedOut(Structure, bool)"/>).
        /// False where the transaction is not found.
        /// </summary>
        public bool IsStructureCheckedOut(long structureDbId, long orderTransactionDbId)
        {
            OrderTransaction orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                .GetShallowOrderTransactionIfNotFromCache(Guid.Empty, orderTransactionDbId);
            if (orderTransaction == null)
            {
                return false;
            }

            EntityLock entityLock = LockHelper.GetEntityLock(new List<Guid> { orderTransaction.Id });
            if (entityLock == null || !entityLock.IsCheckoutLock || string.IsNullOrEmpty(entityLock.LockCheckoutPath))
            {
                return false;
            }

            DirectoryPath modelPath = ModelRetrievalAPI.GetModelPathByOwnerId(structureDbId);
            return modelPath != null && !string.IsNullOrEmpty(modelPath.RelativePath) &&
                   entityLock.LockCheckoutPath.TrimEnd('\\', '/').EndsWith(modelPath.RelativePath.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase);
        }
    }
}
