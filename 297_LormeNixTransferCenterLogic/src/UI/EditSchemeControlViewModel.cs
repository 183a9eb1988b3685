using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.TransferCenter.Logic.Properties;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic.UI
{
  /// <summary>
  /// The scheme editor's view model: the scheme being edited with the factors it is chosen from,
  /// how it is being edited, and the checks a scheme must pass before it is saved or a job is sent
  /// with it.
  /// </summary>
  internal class EditSchemeControlViewModel : ValidatableRemotableViewModel
  {
    private readonly IUIService _uiService;
    private readonly CoverLetterInformationControlViewModel _coverLetterInformation;
    private Scheme _scheme;
    private SchemeFactors _schemeFactors;
    private SchemeEditMode _editMode;
    private string _jobDirectory = string.Empty;
    private JobFactory _jobFactory;
    private HashSet<HideableUISection> _hiddenUISections = new HashSet<HideableUISection>();
    private bool _isSealInfoRequiredExternally;
    private IntPtr? _ownerWindowHandle;

    public EditSchemeControlViewModel(IUIService uiService)
    {
      _uiService = uiService ?? throw new ArgumentNullException(nameof(uiService));
      _coverLetterInformation = new CoverLetterInformationControlViewModel(() => IsSealInfoRequired);
    }

    protected IUIService UIService => _uiService;

    public CoverLetterInformationControlViewModel CoverLetterInformation => _coverLetterInformation;

    public SchemeEditMode EditMode
    {
      get => _editMode;
      set
      {
        if (Set(ref _editMode, value))
        {
          OnPropertyChanged(nameof(IsExistingScheme));
        }
      }
    }

    /// <summary>
    /// A new or copied scheme is not on the service yet; every other mode edits a stored one.
    /// </summary>
    public bool IsExistingScheme => _editMode != SchemeEditMode.New && _editMode != SchemeEditMode.Copy;

    public Scheme Scheme => _scheme;

    public SchemeFactors SchemeFactors => _schemeFactors;

    public JobFactory JobFactory
    {
      get => _jobFactory;
      set => SetObject(ref _jobFactory, value);
    }

    public string JobDirectory
    {
      get => _jobDirectory;
      set => Set(ref _jobDirectory, value ?? string.Empty);
    }

    public HashSet<HideableUISection> HiddenUISections
    {
      get => _hiddenUISections;
      set => SetObject(ref _hiddenUISections, value ?? new HashSet<HideableUISection>());
    }

    public bool IsSealInfoRequiredExternally
    {
      get => _isSealInfoRequiredExternally;
      set => Set(ref _isSealInfoRequiredExternally, value);
    }

    public IntPtr? OwnerWindowHandle
    {
      get => _ownerWindowHandle;
      set => Set(ref _ownerWindowHandle, value);
    }

    public string SubmittalTypeId => _scheme?.SubmittalTypeId;

    /// <summary>
    /// Seal information is needed when the host asks for it, or when a selected state requires it.
    /// </summary>
    public bool IsSealInfoRequired =>
      _isSealInfoRequiredExternally ||
      (_scheme != null && _schemeFactors != null &&
       _scheme.StateOptions.Any(state => state != null && state.IsSelected && _schemeFactors.StatesRequiringSealInfo.Contains(state.StateId)));

    /// <summary>
    /// A repair submittal whose damage has not been described is sent only after a warning.
    /// </summary>
    public bool ShouldWarnAboutRepairOptions =>
      _scheme != null && _schemeFactors != null &&
      _schemeFactors.GetSubmittalType(_scheme.SubmittalTypeId) == ContextType.Repairs &&
      _scheme.RepairOptions.HasBeenSet != true;

    public void SetSchemeAndFactors(Scheme scheme, SchemeFactors schemeFactors)
    {
      _schemeFactors = schemeFactors;
      _scheme = scheme;
      _coverLetterInformation.SealInfo = scheme?.SealInfo;
      OnPropertyChanged(nameof(SchemeFactors));
      OnPropertyChanged(nameof(Scheme));
      OnPropertyChanged(nameof(SubmittalTypeId));
    }

    /// <summary>
    /// Copies the host's cover letter information into the scheme being edited.
    /// </summary>
    public void SetCoverLetterInformation(SealInfo sealInfo)
    {
      if (sealInfo == null)
      {
        throw new ArgumentNullException(nameof(sealInfo));
      }

      _scheme?.SealInfo.CopyFrom(sealInfo);
    }

    public void OnSubmittalTypeChanged()
    {
      OnPropertyChanged(nameof(SubmittalTypeId));
      OnPropertyChanged(nameof(ShouldWarnAboutRepairOptions));
    }

    public void OnPaperOptionChanged()
    {
      OnPropertyChanged(nameof(Scheme.PaperOptionId));
    }

    /// <summary>
    /// Checks the scheme with the shared rules, one message for each kind of error. The seal
    /// information is checked too when validateSealInfo is set (a job being sent) and a selected
    /// state or the host requires it. No scheme is nothing to check.
    /// </summary>
    public bool Validate(out List<string> messages, bool validateSealInfo = false)
    {
      messages = new List<string>();
      if (_scheme == null)
      {
        return true;
      }

      bool requiredIsValid = true, countryIsValid = true, stateIsValid = true, coverLetterIsValid = true,
        sealCopiesIsValid = true, coverLetterCopiesIsValid = true, comparisonIsValid = true, extractIsValid = true;

      Utilities.ValidateNonBlank(_scheme.Name, messages, ref requiredIsValid);
      if (!_scheme.CountryIds.Any())
      {
        countryIsValid = false;
        messages.Add(Resources.MustSelectACountry);
      }

      List<StateOptions> selectedStates = _scheme.StateOptions.Where(state => state != null && state.IsSelected).ToList();
      if (_scheme.StateOptions.Any() && !selectedStates.Any())
      {
        stateIsValid = false;
        messages.Add(Resources.MustSelectAState);
      }

      Utilities.ValidateSealCopies(_scheme.DefaultSealCopies, messages, ref sealCopiesIsValid);
      Utilities.ValidateCoverLetterCopies(_scheme.DefaultCoverLetterCopies, messages, ref coverLetterCopiesIsValid);
      foreach (StateOptions state in selectedStates)
      {
        Utilities.ValidateSealCopies(state.SealCopies, messages, ref sealCopiesIsValid);
        Utilities.ValidateCoverLetterCopies(state.CoverLetterCopies, messages, ref coverLetterCopiesIsValid);
        Utilities.ValidateCoverLetterCopiesGreaterThanSealLetterCopies(state.CoverLetterCopies, state.SealCopies, messages, ref comparisonIsValid);

        IdValuePair<CoverLetter> coverLetter = _schemeFactors?.CoverLetters.FirstOrDefault(letter => letter.Id == state.CoverLetterId);
        if (coverLetterIsValid && coverLetter != null && !Utilities.IsValidCoverLetterForState(coverLetter, state.StateId))
        {
          coverLetterIsValid = false;
          messages.Add(Resources.InvalidCoverLetter);
        }
      }

      foreach (DeliveryAddressInfo address in _scheme.DeliveryAddresses.Where(address => address != null))
      {
        Utilities.ValidateSealCopies(address.SealCopies, messages, ref sealCopiesIsValid);
        Utilities.ValidateCoverLetterCopies(address.CoverLetterCopies, messages, ref coverLetterCopiesIsValid);
      }

      if (_scheme.ExtractableFileTypeIds.Any() && string.IsNullOrWhiteSpace(_scheme.ExtractLocation))
      {
        extractIsValid = false;
        messages.Add(Resources.ExtractLocationRequired);
      }

      if (validateSealInfo && IsSealInfoRequired)
      {
        SealInfo sealInfo = _scheme.SealInfo;
        foreach (string value in new[] { sealInfo.Customer, sealInfo.SiteName, sealInfo.ModelName, sealInfo.LotNumber, sealInfo.Subdivision })
        {
          Utilities.ValidateNonBlank(value, messages, ref requiredIsValid);
        }
      }

      return requiredIsValid && countryIsValid && stateIsValid && coverLetterIsValid && sealCopiesIsValid &&
             coverLetterCopiesIsValid && comparisonIsValid && extractIsValid;
    }
  }
}
