/*
 * Multi-quote entity logic that reports TransactionMultiQuote as the only parent type and
 * overrides the after-insert hook.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;
using BusinessEntities = LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
  public class MultiQuoteBC : RootEntityBC<BusinessEntities.InquiriesQuotesOrders.MultiQuote>
  {
    public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
    {
      return new Type[] { typeof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote) };
    }

    /// <summary>
    /// Returns an empty list without calling the base implementation, so no post-insert step or
    /// rule runs for a multi quote.
    /// </summary>
    protected override IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
    {
      return new List<BrokenRule>();
    }
  }
}
