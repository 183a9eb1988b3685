/*
 * Holds the seal information shown by the cover letter control and raises change notification when
 * it is replaced. A delegate, which the constructor rejects when null, decides whether validation
 * applies.
 */
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.TransferCenter.SharedTypes;
using System;

namespace LormeNix.TransferCenter.Logic.UI
{
  class CoverLetterInformationControlViewModel : ValidatableRemotableViewModel
  {
    private SealInfo _sealInfo;
    private Func<Boolean> _isValidationRequired;

    public CoverLetterInformationControlViewModel(Func<Boolean> isValidationRequired)
    {
      _isValidationRequired = isValidationRequired ?? throw new ArgumentNullException(nameof(isValidationRequired));
    }

    public SealInfo SealInfo
    {
      get { return _sealInfo; }
      set { this.SetObject(ref _sealInfo, value, nameof(this.SealInfo)); }
    }

    /// <summary>
    /// The delegate runs on every read, so the value follows the caller's current state instead of
    /// a snapshot taken at construction.
    /// </summary>
    public Boolean IsValidationRequired => _isValidationRequired.Invoke();
  }
}
