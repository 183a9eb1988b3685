using System.Windows.Input;
using LormeNix.Common.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Projects.UI.Dialogs
{
  /// <summary>
  /// View model for the custom round contract price page
  /// </summary>
  public class CustomRoundContractPriceViewModel : SavableBaseViewModel
  {
    /// <summary>
    /// Amount to which a contract price is rounded.
    /// </summary>
    private decimal _customRoundingAmount;
    private readonly DelegateCommand _closeCommand;

    /// <summary>
    /// Initializes a new instance of the CustomRoundContractPriceViewModel class.
    /// </summary>
    public CustomRoundContractPriceViewModel(SavableViewModelDependencies savableViewModelDependencies)
      : base(savableViewModelDependencies)
    {
      _closeCommand = new DelegateCommand(CloseDialog);
      // Starts at 1 until the user enters another amount.
      _customRoundingAmount = 1;
    }

    #region Public properties
    /// <summary>
    ///  Gets or sets the custom rounding amount
    /// </summary>
    public decimal CustomRoundingAmount
    {
      get { return _customRoundingAmount; }
      set
      {
        // Set raises the change notification under this exact property name, so the string must
        // match the property.
        Set(ref _customRoundingAmount, value, "CustomRoundingAmount");
      }
    }

    /// <summary>
    /// Gets the Cancel Command
    /// object
    /// </summary>
    public ICommand CloseCommand
    {
      get { return _closeCommand; }
    }
    #endregion
    
    #region Private methods

    private void CloseDialog()
    {
      // Changes are discarded before closing, and false is passed so the close is not treated as
      // accepted.
      DiscardChanges();
      OnRequestClose(false);
    }
    #endregion
  }
}
