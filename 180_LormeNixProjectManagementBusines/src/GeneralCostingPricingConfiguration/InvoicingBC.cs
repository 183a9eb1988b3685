/*
 * Loads Invoicing child entities and names OrderTransaction as their only parent type, whatever
 * master container they are loaded through.
 */
using System;

using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.Infrastructure.BC;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessLogic.GeneralCostingPricingConfiguration
{
    public class InvoicingBC : ChildEntityBC<Invoicing>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(BusinessEntities.InquiriesQuotesOrders.OrderTransaction) };
        }
    }
}
