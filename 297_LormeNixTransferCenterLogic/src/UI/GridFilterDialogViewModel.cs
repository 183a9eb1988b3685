/*
 * View model behind the grid filter dialog. It keeps its own copy of the filter inside a reusable
 * validation request. The OK command checks that copy first against local rules and then through
 * the plugin, and asks the view to close only when both checks pass. Errors from either stage are
 * joined one per line and shown through the UI service, and the dialog stays open. Cancel closes
 * at once without validating.
 */
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using Prism.Commands;
using System;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.TransferCenter.Logic.UI {
  internal sealed class GridFilterDialogViewModel : ValidatableViewModel {
    #region constants and attributes
    private readonly IUIService _uiService;
    private readonly ITransferCenterPlugin _plugin;
    private readonly DelegateCommand _okCommand;
    private readonly DelegateCommand _cancelCommand;
    /// <summary>
    /// This request is reused for every plugin check, and its Filter is the backing store of the
    /// GridFilter property.
    /// </summary>
    private readonly ValidateGridFilterRequest _validateGridRequest = new ValidateGridFilterRequest();
    #endregion
    #region constructors and destructor
    /// <summary>
    /// Initializes a new instance of the GridFilterDialogViewModel class.
    /// </summary>
    /// <param name="uiService">The UI service.</param>
    /// <param name="plugin">The plugin.</param>
    public GridFilterDialogViewModel(IUIService uiService, ITransferCenterPlugin plugin) {
      _uiService = uiService ?? throw new ArgumentNullException(nameof(uiService));
      _plugin = plugin ?? throw new ArgumentNullException(nameof(plugin));
      _okCommand = new DelegateCommand(OnOkCommand);
      _cancelCommand = new DelegateCommand(OnCancelCommand);
    }
    #endregion
    #region client and public
    ///<summary>
    /// Gets the 'OK' command.
    ///</summary>
    public ICommand OKCommand {
      get { return _okCommand; }
    }
    public ICommand CancelCommand {
      get { return _cancelCommand; }
    }
    public GridFilter GridFilter {
      get => _validateGridRequest.Filter;
      set {
        // The sub-filters are cloned, so edits made in the dialog act on copies rather than on the
        // caller's sub-filter objects. Assigning null clears the filter.
        _validateGridRequest.Filter = value == null ? null : new GridFilter(value.GridId, value.SubFilters.Values.Select(f => (IGridSubFilter)f.Clone()));
        OnPropertyChanged(nameof(GridFilter));
      }
    }
    #endregion
    #region internal and private
    #region command handlers
    private void OnOkCommand() {
      string errorMessage = null;
      var rules = Validate();
      if (rules.Any()) {
        errorMessage = string.Join("\n", rules.Select(rule => rule.ErrorMessage));
      } else {
        // This runs only when no local rule failed. The filter the plugin returns replaces the
        // current one, and if its IsValid is false, its ValidationErrors become the message.
        GridFilter = _plugin.ValidateFilter(_validateGridRequest).Filter;
        if(GridFilter?.IsValid == false) {
          errorMessage = string.Join("\n", GridFilter.ValidationErrors);
        }
      }
      if(errorMessage != null) {
        _uiService.ShowError(null, errorMessage, null);
      } else {
        OnRequestClose(true);
      }
    }
    private void OnCancelCommand() {
      OnRequestClose(false);
    }
    #endregion
    #endregion
  }
}
