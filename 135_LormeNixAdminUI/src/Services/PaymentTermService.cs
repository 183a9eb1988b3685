/*
 * Saves edits to payment terms and checks them before saving. UpdateChanges compares the original
 * and modified collections against the cached payment terms and sends only the changes it finds to
 * the payment term manager. HasErrorsInPaymentTermChanged is a separate check that reports whether
 * any term breaks the description, days or unique-description rules.
 */
using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Administration.BusinessManagers.Invoices;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace LormeNix.Admin.UI.Services
{
  public sealed class PaymentTermService
  {
    public ResultInfo UpdateChanges(
      EntityCollection<PaymentTerm> modifiedList,
      EntityCollection<PaymentTerm> originalList)
    {
      ResultInfo resultInfo = ResultInfo.ValidResult;
      ChangedEntity[] changes = ManagerBCHelper.GetChanges((IEntityCollection) originalList, (IEntityCollection) modifiedList, (IReadOnlyEntityCache) EntityCacheFactory.Instance.GetCache<PaymentTerm>());
      // A null or empty change set skips the manager call, and ValidResult is returned.
      if (changes != null && changes.Length != 0)
        resultInfo = new ResultInfo(ManagerBCMapper.Instance.GetManagerBC<PaymentTermManagerBC, PaymentTerm>().UpdateChanges((IEnumerable<ChangedEntity>) changes));
      return resultInfo;
    }

    public bool HasErrorsInPaymentTermChanged(
      EntityCollection<PaymentTerm> modifiedList)
    {
      bool flag = false;
      foreach (PaymentTerm modified in (Collection<PaymentTerm>) modifiedList)
      {
        if (modified.Description.Length > 100 || modified.Description.Length == 0 || modified.Description.Trim().Length == 0)
        {
          flag = true;
          break;
        }
        short? daysForPayment = modified.DaysForPayment;
        // A null DaysForPayment passes, since lifted comparisons with null are false; -1 or 400 is
        // flagged.
        if (daysForPayment < 0 || daysForPayment > 365)
        {
          flag = true;
          break;
        }
        foreach (PaymentTerm paymentTerm in (Collection<PaymentTerm>) modifiedList)
        {
          // Skips the term itself via Equals, then compares trimmed descriptions ignoring case, so
          // "Net 30" and " net 30 " count as duplicates.
          if (!((object) paymentTerm).Equals((object) modified) && string.Compare(paymentTerm.Description.Trim(), modified.Description.Trim(), true) == 0)
          {
            flag = true;
            break;
          }
        }
        // The inner break only leaves the inner loop, so this stops the outer one.
        if (flag)
          break;
      }
      return flag;
    }
  }
}
