/*
 * Dialog view model that edits the printer target of a delivery definition by hosting a
 * printer-target child view model. OK validates the dialog, pulls the child's errors into its own
 * error list, and closes the child and then itself only when no errors remain.
 */
namespace LormeNix.Reporting.ViewModel.Viewer
{
  using System.Windows.Input;
  using LormeNix.Reporting.BusinessEntities.Output;
  using LormeNix.Reporting.Controls;
  using LormeNix.Reporting.Helper.Constants;
  using LormeNix.Reporting.ViewModel.Extensions;

  public class PrinterTargetConfigurationViewModel : BaseViewModel<DeliveryDefinition>
  {
    #region Private Fields

    private ConfigurePrinterDeliveryTargetUCViewModel _printerTargetUCViewModel;

    #endregion Private Fields

    #region Public Constructors

    public PrinterTargetConfigurationViewModel(DeliveryDefinition deliveryDefinition)
      : base(deliveryDefinition, EditMode.Edit)
    {
      // With this flag false, the child is told not to allow logical printers that have no
      // mapping.
      _printerTargetUCViewModel = new ConfigurePrinterDeliveryTargetUCViewModel(deliveryDefinition, allowUnmappedLogicalPrinters: false);
      OKCommand = new DelegateCommand(ExecuteOKCommand);
    }

    #endregion Public Constructors

    #region Public Properties

    public ConfigurePrinterDeliveryTargetUCViewModel PrinterTargetUCViewModel
    {
      get
      {
        return _printerTargetUCViewModel;
      }
    }

    public ICommand OKCommand { get; private set; }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Closing is never blocked here; the error check happens only in the OK command.
    /// </summary>
    public override bool CanClose(bool closeResult)
    {
      return true;
    }

    public override void Validate()
    {
      // Clearing first drops errors from an earlier run, because the child's errors are copied in
      // again after the base checks.
      this.Errors.Clear();
      base.Validate();
      ConfigureDeliveryHelper.CopyValidationErrors(this._printerTargetUCViewModel, this);
    }

    #endregion Public Methods

    #region Private Methods

    private void ExecuteOKCommand(object parameter)
    {
      Validate();
      if (!HasErrors)
      {
        // The child is closed first with a positive result, and then the dialog closes.
        _printerTargetUCViewModel.Close(true);
        Close(true);
      }
    }

    #endregion Private Methods
  }
}
