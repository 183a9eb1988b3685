using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.DataAccess.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of purchase order numbers.
    /// </summary>
    public class PurchaseOrderNumberManagerBC : RootEntityManagerBC<PurchaseOrderNumber, PurchaseOrderNumberManagerBC>, IPurchaseOrderNumberManagerBC
    {
        protected override bool Realize(PurchaseOrderNumber entity)
        {
            return true;
        }

        /// <summary>
        /// The stored purchase order numbers of the structure (part 083's DAC).
        /// </summary>
        public List<PurchaseOrderNumber> GetPurchaseOrderNumbersByStructureId(long structureId)
        {
            return ((PurchaseOrderNumberDAC)DAC).GetPurchaseOrderNumbersByStructureId(structureId);
        }
    }
}
