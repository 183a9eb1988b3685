/*
 * Child-entity logic for associated companies whose only override reports OrderTransaction as the
 * sole parent type, whatever container type is passed.
 */
using System;
using LormeNix.Infrastructure.BC;
using BusinessEntities = LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
  public class AssociatedCompanyBC : ChildEntityBC<BusinessEntities.InquiriesQuotesOrders.AssociatedCompany>
  {
    public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
    {
      return new Type[] { typeof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction) };
    }
  }
}
