/*
 * Entity logic for multi-family levels, relying entirely on RootEntityBC with no added members.
 */
using LormeNix.Infrastructure.BC;
using BusinessEntities = LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
  public class MultiFamilyLevelBC : RootEntityBC<BusinessEntities.InquiriesQuotesOrders.MultiFamilyLevel>
  {
  }
}
