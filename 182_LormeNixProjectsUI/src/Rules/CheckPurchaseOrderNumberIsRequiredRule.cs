namespace LormeNix.Projects.UI.Rules
{
  using System.Globalization;
  using System.Windows.Controls;
  using LormeNix.Foundation.UI.Validation.Rules;
  using LormeNix.Projects.UI.Dialogs.JobCreator;
  using LormeNix.Projects.UI.Dialogs.TractReleaseBuilder;
  using LormeNix.Projects.UI.Orders;

  /// <summary>
  /// Validation rule binding module used to check if purchase order number is required.
  /// </summary>
  /// <value>
  ///    <strong>Is [PurchaseOrderNumber] required?</strong><br />
  ///    [PurchaseOrderNumber] = The value of [PurchaseOrderNumber].<br />
  ///    Returns true if [PurchaseOrderNumber] is Required; otherwise false.
  /// </value>
  public class CheckPurchaseOrderNumberIsRequiredRule : RequiredRule
  {
    /// <summary>
    /// Validates the specified value.
    /// <para />
    /// Returns <see cref="ValidationResult.ValidResult" /> if value is valid; otherwise returns <see cref="ValidationResult" /> with error message.
    /// </summary>
    /// <param name="value">The value to validate.</param>
    /// <param name="cultureInfo">The culture information.</param>
    /// <returns>
    /// A <see cref="ValidationResult" /> indicating whether the supplied value is valid or not.
    /// </returns>
    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      var result = ValidationResult.ValidResult;
      var viewModel = this.Context.DataSource as OrderTransactionOverviewViewModel;
      var transactionCreatorVM = this.Context.DataSource as NewOrderTransactionTabViewModel;
      var tractReleaseBuilderVM = this.Context.DataSource as TractReleaseBuilderViewModel;

      // On any other data source the number is never required.
      var isPurchaseOrderNumberRequired = false;
      if (viewModel != null)
      {
        isPurchaseOrderNumberRequired = viewModel.IsPurchaseOrderNumberRequired;
      }
      else if (transactionCreatorVM != null)
      {
        isPurchaseOrderNumberRequired = transactionCreatorVM.IsPurchaseOrderNumberRequired;
      }
      else if (tractReleaseBuilderVM != null)
      {
        isPurchaseOrderNumberRequired = tractReleaseBuilderVM.IsPurchaseOrderNumberRequired;
      }

      // A value made only of whitespace counts as missing, and so does a null value.
      if (isPurchaseOrderNumberRequired && string.IsNullOrEmpty(value?.ToString().Trim()))
      {
        result = new ValidationResult(false, this.Message);
      }

      return result;
    }
  }
}
