/*
 * Checks that an order transaction reference is filled in and unique within its numbering system.
 * It works in three contexts: the new-transaction tab, a reference prompt and the transaction
 * overview. Each context supplies the transaction and its status block detail, and so the
 * numbering system, in its own way; the overview loads them through manager lookups by status and
 * facility. The shared tail calls NumberingSystemManagerBC.IsReferenceUnique, and a context that
 * yields no transaction or no numbering system passes.
 */
namespace LormeNix.Projects.UI.Rules
{
  using System.Globalization;
  using System.Windows.Controls;
  using Administration.BusinessEntities.SystemConfiguration;
  using Administration.BusinessManagers.SystemConfiguration;
  using Foundation.UI.Validation.Rules;
  using Infrastructure.ManagerBC;
  using Infrastructure.Resources;
  using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
  using LormeNix.Projects.UI.Dialogs;
  using LormeNix.Projects.UI.Dialogs.JobCreator;
  using LormeNix.Projects.UI.Orders;

  /// <summary>
  /// Validation rule binding module used to check if reference is unique.
  /// </summary>
  public class CheckOrderTransactionReferenceUniqueRule : RequiredRule
  {
    /// <summary>
    /// Validates the specified value.
    /// </summary>
    /// <param name="value">The value to validate.</param>
    /// <param name="cultureInfo">The culture information.</param>
    /// <returns>A <see cref="ValidationResult"/> indicating whether the supplied value is valid or not.</returns>
    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      NumberingSystem numberingSystem = null;
      OrderTransaction orderTransaction = null;
      TransactionStatusBlockDetail transactionStatusBlockDetail = null;

      // All three casts run first, and the first non-null one in this order picks the branch.
      var transactionCreatorVM = this.Context.DataSource as NewOrderTransactionTabViewModel;
      var promptVM = this.Context.DataSource as ReferencePromptViewModel;
      var scopeAndRevisionViewModel = this.Context.DataSource as OrderTransactionOverviewViewModel;
      if (transactionCreatorVM != null)
      {
        transactionStatusBlockDetail = transactionCreatorVM.TransactionStatuses.CurrentItem as TransactionStatusBlockDetail;
        if (transactionStatusBlockDetail != null)
        {
          numberingSystem = transactionStatusBlockDetail.NumberingSystem;
          // numberingSystem is kept even for System numbering, but orderTransaction is set only
          // for other methods, so a generated reference skips the uniqueness check.
          if (numberingSystem != null)
          {
            if (numberingSystem.NumberingMethod != NumberingMethod.System)
            {
              if (!base.DoValidate(value, cultureInfo).IsValid)
              {
                return new ValidationResult(false, Resource.Validation_FieldIsRequired);
              }

              orderTransaction = transactionCreatorVM.OrderTransaction;
            }
          }
        }
      }
      else if (promptVM != null)
      {
        // In the prompt and overview branches the value is required whenever a status block detail
        // exists, whatever the numbering method.
        transactionStatusBlockDetail = promptVM.TransactionStatusBlockDetail;
        if (transactionStatusBlockDetail != null)
        {
          if (!base.DoValidate(value, cultureInfo).IsValid)
          {
            return new ValidationResult(false, Resource.Validation_FieldIsRequired);
          }

          numberingSystem = transactionStatusBlockDetail.NumberingSystem;
          orderTransaction = promptVM.OrderTransaction;
        }
      }
      else if (scopeAndRevisionViewModel != null)
      {
        orderTransaction = scopeAndRevisionViewModel.OrderTransaction;
        var transactionStatus = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>().Get(orderTransaction.TransactionStatusesId);
        transactionStatusBlockDetail = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>().GetTransactionStatusBlockDetail(transactionStatus, scopeAndRevisionViewModel.Facility.Id);
        if (transactionStatusBlockDetail != null)
        {
          if (!base.DoValidate(value, cultureInfo).IsValid)
          {
            return new ValidationResult(false, Resource.Validation_FieldIsRequired);
          }

          numberingSystem = transactionStatusBlockDetail.NumberingSystem;
        }
      }

      if (orderTransaction != null && numberingSystem != null)
      {
        // && binds tighter than ||. BranchManual and ManualRestart therefore always trigger the
        // check, even for an unchanged reference in the overview. Manual triggers it for an
        // unchanged reference only outside the overview.
        if (orderTransaction.Reference != value.ToString() || scopeAndRevisionViewModel == null && numberingSystem.NumberingMethod == NumberingMethod.Manual || numberingSystem.NumberingMethod == NumberingMethod.BranchManual || numberingSystem.NumberingMethod == NumberingMethod.ManualRestart)
        {
          // The id passed is ParentTransactionDbId when the parent type is SelfEntity and that id
          // is set; otherwise it is the transaction's own DatabaseId. The structure id is null,
          // and the status id comes from the block detail.
          if (!NumberingSystemManagerBC.IsReferenceUnique(numberingSystem, value.ToString(), orderTransaction.ParentTransactionType == ParentTransactionType.SelfEntity && orderTransaction.ParentTransactionDbId != null ? orderTransaction.ParentTransactionDbId : orderTransaction.DatabaseId, orderTransaction.ProjectId, orderTransaction.Id, null, transactionStatusBlockDetail.TransactionStatusId))
          {
            return new ValidationResult(false, Resource.Validation_FieldIsUnique);
          }
        }
      }

      return ValidationResult.ValidResult;
    }
  }
}
