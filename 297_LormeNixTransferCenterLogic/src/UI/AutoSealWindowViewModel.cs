using System;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using DevExpress.Mvvm;
using LogicResources = LormeNix.TransferCenter.Logic.Properties.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.TransferCenter.SharedTypes;


namespace LormeNix.TransferCenter.Logic.UI
{
  /// <summary>
  /// ViewModel to configure printing of submitted file.
  /// </summary>
  internal sealed class AutoSealWindowViewModel : ValidatableViewModel
  {
    private readonly Window _view;
    private readonly IUIService _uiService;
    private readonly DelegateCommand _okCommand;
    private readonly DelegateCommand _cancelCommand;
    private readonly AutoSealInfo _autoSealInformation;
    private readonly List<Int32> _numberofCopies = new List<Int32>();
    private CoverLetterInformationControlViewModel _coverLetterInformationControlViewModel;

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoSealWindowViewModel"/> class.
    /// </summary>
    /// <param name="view">View this ViewModel is bound to.</param>
    /// <param name="uiService">User interface interactions service.</param>
    /// <param name="autoSealInformation">Information needed to seal a job</param>
    public AutoSealWindowViewModel(Window view, IUIService uiService, AutoSealInfo autoSealInformation)
    {
      _view = view;
      _uiService = uiService;
      _autoSealInformation = autoSealInformation;

      _okCommand = new DelegateCommand(this.OnOK);
      _cancelCommand = new DelegateCommand(this.OnCancel);
      // The loop is inclusive, offering 21 choices from 0 to 20 copies.
      for (Int32 count = 0; count <= 20; ++count)
      {
        _numberofCopies.Add(count);
      }
      // The delegate reads IsSealInfoRequired on every query, so validation follows later changes
      // to the seal information instead of a value captured here.
      _coverLetterInformationControlViewModel = new CoverLetterInformationControlViewModel(() =>
      {
        return _autoSealInformation.IsSealInfoRequired;
      });
      // The control edits the same SealInfo instance held by the seal information, with no
      // separate copy made here.
      _coverLetterInformationControlViewModel.SealInfo = _autoSealInformation.SealInfo;
    }

    public CoverLetterInformationControlViewModel CoverLetterInformationControlViewModel => _coverLetterInformationControlViewModel;

    public AutoSealInfo AutoSealInformation
    {
      get { return _autoSealInformation; }
    }

    public SealInfo SealInfo
    {
      get { return _autoSealInformation.SealInfo; }
    }

    public IEnumerable<Int32> NumberOfCopies
    {
      get { return _numberofCopies; }
    }

    #region OK Command

    /// <summary>
    /// Gets the OK command instance.
    /// </summary>
    public System.Windows.Input.ICommand OKCommand
    {
      get { return _okCommand; }
    }

    #endregion

    #region Cancel Command

    /// <summary>
    /// Gets the Cancel command instance.
    /// </summary>
    public System.Windows.Input.ICommand CancelCommand
    {
      get { return _cancelCommand; }
    }

    #endregion

    #region Command Implementations

    /// <summary>
    /// Called when the user wants to confirm his action.
    /// </summary>
    private void OnOK()
    {
      // The window closes with a true result only when validation finds no errors. Otherwise the
      // errors are listed and the window stays open.
      var errors = this.Validate().Select(rule => rule.ErrorMessage);
      if(!errors.Any())
      {
        this.OnRequestClose(true);
      }
      else
      {
        _uiService.ShowErrorMessages(
          owner: null,
          label: LogicResources.ValidationErrorsFound,
          errors: errors);
      }
    }

    /// <summary>
    /// Called when the user wants to cancel.
    /// </summary>
    private void OnCancel()
    {
      // Cancel closes with a false result and no validation.
      this.OnRequestClose(false);
    }

    #endregion
  }
}
