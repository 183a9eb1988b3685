namespace LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders
{
    using System;

    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Infrastructure.BC;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

    /// <summary>
    /// This class manages Purchase Order Number items.
    /// </summary>
    public class PurchaseOrderNumberBC : RootEntityBC<PurchaseOrderNumber>
    {
        /// <summary>
        /// A purchase order number can hang under either parent type, so both are listed.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new[]
                       {
                           ////PO Numbers need to be added under both the Order and the Item
                           typeof(OrderTransaction),
                           typeof(Structure)
                       };
        }
    }
}
