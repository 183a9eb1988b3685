using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Foundation.Validation;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The purchase order numbers' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface IPurchaseOrderNumberManagerBC
    {
        PurchaseOrderNumber Get(Guid id = default(Guid), long? databaseId = null);

        List<BrokenRule> Insert(PurchaseOrderNumber entity);

        List<BrokenRule> Update(PurchaseOrderNumber entity);

        List<PurchaseOrderNumber> GetPurchaseOrderNumbersByStructureId(long structureId);
    }
}
