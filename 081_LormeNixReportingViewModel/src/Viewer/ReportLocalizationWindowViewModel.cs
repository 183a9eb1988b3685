/*
 * Lets the user edit per-language translations of the localizable texts in a report definition or
 * report block template. The template is parsed into one TranslationRecord per localizable key,
 * active translations are cloned into a working collection, and active translatable languages are
 * offered for editing plus a reference list with an extra no-reference entry. Switching language
 * writes the grid back into the current TranslationDictionary and then loads the new one, with
 * dictionaries cached per locale. On OK, Validate saves the grid, drops keys the template no
 * longer has and copies changed dictionaries back into their translations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Globalization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Commands;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Reporting.Controls;
using Visibility = System.Windows.Visibility;

namespace LormeNix.Reporting.ViewModel.Viewer
{
  public class ReportLocalizationWindowViewModel : BaseViewModel<BaseLormeNixOwnedEntity>
  {
    /// <summary>
    /// One row per localizable key of the parsed template; the same objects back the grid view and
    /// are read and written by the load and save methods.
    /// </summary>
    private List<TranslationRecord> _translationRecords;
    private ListCollectionView _translationListView;
    private ListCollectionView _availableLanguages;
    private Visibility _referenceVisibility = Visibility.Collapsed;
    /// <summary>
    /// Only one of these two ids is set, depending on which constructor ran; both are passed to
    /// every ReportTranslation created here.
    /// </summary>
    private Guid? _reportDefinitionId;
    private Guid? _reportBlockId;
    private EntityCollection<ReportTranslation> _translations;
    /// <summary>
    /// Maps a locale to its working dictionary, ignoring case; filled lazily by
    /// FindTranslationDictionary and read by Validate to push edits back.
    /// </summary>
    private Dictionary<string, TranslationDictionary> _usedDictionaryMap;
    /// <summary>
    /// The dictionary the Translation column currently edits; it stays null until the first
    /// language is loaded, which is how the save steps know there is nothing to write yet.
    /// </summary>
    private TranslationDictionary _currentTranslationDictionary;
    /// <summary>
    /// Keys of the parsed template; any translation key not found here counts as redundant.
    /// </summary>
    private LocalizableTextDictionary _localizableTextDictionary;
    private ListCollectionView _referenceLanguages;
    /// <summary>
    /// Compared by reference with the reference language to tell whether both columns show the same
    /// language.
    /// </summary>
    private ReportingLanguage _currentTranslationLanguage;
    private ReportingLanguage _currentReferenceLanguage;


    /// <summary>
    /// Order matters: records must exist before a language is loaded, and _usedDictionaryMap is
    /// created in BuildAvailableLanguagesView, which FindTranslationDictionary needs.
    /// </summary>
    public ReportLocalizationWindowViewModel(EntityCollection<ReportTranslation> translations, ReportDefinition reportDefinition)
      : base(reportDefinition, EditMode.View)
    {
      _reportDefinitionId = reportDefinition.Id;

      BuildTranslatablePartsList(reportDefinition.Id, reportDefinition.Template);

      LoadTranslations(translations);

      BuildAvailableLanguagesView();

      // The first translatable language in DisplayName order becomes the initial translation
      // language; with no translatable languages CurrentItem is null and nothing is loaded.
      if (_availableLanguages.CurrentItem != null)
        LoadTranslationForLanguage(_availableLanguages.CurrentItem as ReportingLanguage);
    }

    /// <summary>
    /// Same steps as the definition constructor, but the id is kept as the block id, so new
    /// translations are attached to the block.
    /// </summary>
    public ReportLocalizationWindowViewModel(EntityCollection<ReportTranslation> translations, ReportBlock reportBlock)
      : base(reportBlock, EditMode.View)
    {
      _reportBlockId = reportBlock.Id;

      BuildTranslatablePartsList(reportBlock.Id, reportBlock.Template);

      LoadTranslations(translations);

      BuildAvailableLanguagesView();

      if (_availableLanguages.CurrentItem != null)
        LoadTranslationForLanguage(_availableLanguages.CurrentItem as ReportingLanguage);
    }

    public ListCollectionView AvailableLanguages
    {
      get { return _availableLanguages; }
    }

    public ListCollectionView ReferenceLanguages
    {
      get { return _referenceLanguages; }
    }

    public Visibility ReferenceVisibility
    {
      get { return _referenceVisibility; }
      set { if (_referenceVisibility != value)
            {
              _referenceVisibility = value;
              OnPropertyChanged("ReferenceVisibility");
            }
      }
    }

    public ListCollectionView TranslationListView
    {
      get { return _translationListView; }
    }

    /// <summary>
    /// Only stored and notified here; nothing in this class reads it.
    /// </summary>
    private bool _TabToReference;
    public bool TabToReference
    {
      get { return _TabToReference; }
      set
      {
        if (_TabToReference != value)
        {
          _TabToReference = value;
          OnPropertyChanged("TabToReference");
        }
      }
    }

    /// <summary>
    /// The working clones built by LoadTranslations, not the collection passed in;
    /// FindTranslationDictionary appends new locales to it.
    /// </summary>
    public EntityCollection<ReportTranslation> Translations
    {
      get { return _translations; }
    }

    /// <summary>
    /// Writes the grid back into the dictionary being left, then fills each record's Translation
    /// from the new language's dictionary, using an empty string for keys it lacks.
    /// </summary>
    internal void LoadTranslationForLanguage(ReportingLanguage language)
    {
      // Save current language
      if (_currentTranslationDictionary != null)
      {
        SaveCurrentTranslations();

        // When the reference column shows the language just left, its texts were copied at load
        // time and are now stale, so they are reloaded from the dictionary that was just saved.
        if (_currentTranslationLanguage == _currentReferenceLanguage)
        {
          LoadReferenceForLanguage(_currentReferenceLanguage);
        }
      }

      _currentTranslationLanguage = language;

      _currentTranslationDictionary = FindTranslationDictionary(language.Locale);

      foreach (TranslationRecord translationRecord in _translationRecords)
      {
        if (_currentTranslationDictionary.ContainsKey(translationRecord.Key))
          translationRecord.Translation = _currentTranslationDictionary[translationRecord.Key];
        else
          translationRecord.Translation = string.Empty;
      }
    }

    /// <summary>
    /// Saves pending edits first so the grid and the cached dictionaries agree before the reference
    /// texts are read.
    /// </summary>
    internal void LoadReferenceForLanguage(ReportingLanguage language)
    {
      if (_currentTranslationDictionary != null)
      {
        SaveCurrentTranslations();
      }

      TranslationDictionary referenceTranslationDictionary = null;
      // An empty Locale marks the no-reference entry built in BuildAvailableLanguagesView: the
      // column is hidden and every ReferenceText becomes empty.
      if (language.Locale == string.Empty)
      {
        referenceTranslationDictionary = null;
        ReferenceVisibility = Visibility.Collapsed;
      }
      else
      {
        // Uses the same cache as editing, so choosing a reference language that has no translation
        // yet also adds an empty ReportTranslation for it.
        referenceTranslationDictionary = FindTranslationDictionary(language.Locale);
        ReferenceVisibility = Visibility.Visible;
      }

      _currentReferenceLanguage = language;
      foreach (TranslationRecord translationRecord in _translationRecords)
      {
        if (referenceTranslationDictionary != null && referenceTranslationDictionary.ContainsKey(translationRecord.Key))
          translationRecord.ReferenceText = referenceTranslationDictionary[translationRecord.Key];
        else
          translationRecord.ReferenceText = string.Empty;
      }
    }

    /// <summary>
    /// Created on first access and cached, like the other three commands below.
    /// </summary>
    public ICommand LanguageSelectionChangedCommand
    {
      get
      {
        if (this._languageSelectionChangedCommand == null)
        {
          this._languageSelectionChangedCommand = new LanguagSelectionChangedCmd(this);
        }

        return this._languageSelectionChangedCommand;
      }
    }

    public ICommand ReferenceSelectionChangedCommand
    {
      get
      {
        if (this._referenceSelectionChangedCommand == null)
        {
          this._referenceSelectionChangedCommand = new ReferenceSelectionChangedCmd(this);
        }

        return this._referenceSelectionChangedCommand;
      }
    }

    public ICommand OKCommand
    {
      get
      {
        if (this._okCommand == null)
        {
          this._okCommand = new OKCmd(this);
        }

        return this._okCommand;
      }
    }

    public ICommand CancelCommand
    {
      get
      {
        if (this._cancelCommand == null)
        {
          this._cancelCommand = new CancelCmd(this);
        }

        return this._cancelCommand;
      }
    }

    private ICommand _languageSelectionChangedCommand;
    private ICommand _referenceSelectionChangedCommand;
    private ICommand _okCommand;
    private ICommand _cancelCommand;

    /// <summary>
    /// Pushes edits back into the working ReportTranslation objects. Locales opened in this session
    /// have keys missing from the template removed from their cached dictionary, and
    /// ReplaceTranslations runs only if that dictionary differs from the stored entries. Locales
    /// never opened only lose their redundant keys. Errors is neither cleared nor filled here.
    /// </summary>
    public override void Validate()
    {
      if (_currentTranslationDictionary != null)
      {
        SaveCurrentTranslations();
      }

      // Handle used dictionaries
      foreach (ReportTranslation translation in Translations)
      {
        // _usedDictionaryMap is keyed by the locale string passed to FindTranslationDictionary
        // and, like the lookup there, ignores case.
        if (_usedDictionaryMap.ContainsKey(translation.Locale))
        {
          RemoveRedundantTranslations(_usedDictionaryMap[translation.Locale]);

          if (_usedDictionaryMap[translation.Locale].IsDifferent(translation.Translations))
          {
            translation.ReplaceTranslations(_usedDictionaryMap[translation.Locale]);
          }
        }
        else
        {
          RemoveRedundantTranslations(translation.Translations);
        }
      }
    }

    /// <summary>
    /// Cancelling closes without checks; OK defers to the base class.
    /// </summary>
    public override bool CanClose(bool closeResult)
    {
      if (closeResult)
      {
        return base.CanClose(closeResult);
      }

      return true;
    }

    /// <summary>
    /// Sequence numbers start at 1 and follow the dictionary's enumeration order, so three keys get
    /// 1, 2 and 3. If Parse returns null, no records, key dictionary or view are created.
    /// </summary>
    private void BuildTranslatablePartsList(Guid sourceId, string template)
    {
      Report myReport = new RDLParser(template, sourceId).Parse();
      if(myReport != null)
      {
        _localizableTextDictionary = myReport.ReportDefinition.LocalizableTextDictionary;

        _translationRecords = new List<TranslationRecord>(myReport.ReportDefinition.LocalizableTextDictionary.Count);
        int index = 0;
        foreach (KeyValuePair<string, string> keyValuePair in _localizableTextDictionary)
        {
          index++;
          TranslationRecord translationRecord = new TranslationRecord(index, keyValuePair.Key, keyValuePair.Value);
          _translationRecords.Add(translationRecord);
        }

        _translationListView = new ListCollectionView(_translationRecords);
      }
    }

    /// <summary>
    /// Inactive translations are left out and each active one is replaced by its Clone result in a
    /// new collection; the collection passed in is not changed here.
    /// </summary>
    private void LoadTranslations(EntityCollection<ReportTranslation> translationsToLoad)
    {
      _translations = new EntityCollection<ReportTranslation>();
      foreach (ReportTranslation translation in translationsToLoad)
      {
        if (translation.IsActive)
        {
          ReportTranslation clonedTranslation = translation.Clone() as ReportTranslation;
          _translations.Add(clonedTranslation);
        }
      }
    }

    /// <summary>
    /// One grid row: Sequence, Key and SourceText are fixed at construction, while Translation and
    /// ReferenceText are set by the load methods or by editing and raise PropertyChanged so the
    /// grid updates.
    /// </summary>
    internal class TranslationRecord : INotifyPropertyChanged
    {

      internal TranslationRecord(int sequence, string key, string sourceText)
      {
        _sequence = sequence;
        _key = key;
        _sourceText = sourceText;
      }

      public int Sequence
      {
        get { return _sequence;}
      }

      public string Key
      {
        get { return _key;}
      }

      public string SourceText
      {
        get { return _sourceText;}
      }

      public string Translation
      {
        get { return _translation; }
        set { if (_translation != value)
              {
                _translation = value;
                OnPropertyChanged("Translation");
              }
        }
      }

      public string ReferenceText
      {
        get { return _referenceText; }
        set
        {
          if (_referenceText != value)
          {
            _referenceText = value;
            OnPropertyChanged("ReferenceText");
          }
        }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      private void OnPropertyChanged(string propertyName)
      {
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
      }

      #region Private variable

      private int _sequence;

      private string _key;

      private string _sourceText;

      private string _translation;

      private string _referenceText;
      #endregion
    }

    /// <summary>
    /// Only active languages that ReportingLanguageBC accepts as translatable are offered, sorted
    /// by DisplayName.
    /// </summary>
    private void BuildAvailableLanguagesView()
    {
      ReportingLanguageManagerBC languageManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>();
      var reportingLanguages = languageManagerBC.GetReportingLanguages();
      
      var translatableLanguagesCollection = new EntityCollection<ReportingLanguage>();
      foreach (ReportingLanguage language in reportingLanguages)
      {
        if (language.IsActive && ReportingLanguageBC.IsTranslatableLanguage(language))
        {
          translatableLanguagesCollection.Add(language);
        }
      }
      _availableLanguages = new ListCollectionView(translatableLanguagesCollection);
      _availableLanguages.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));

      // The reference list starts from the same translatable languages and gets one placeholder
      // with an empty locale and a name from resources; LoadReferenceForLanguage recognises it by
      // that empty locale.
      var referenceLanguagesCollection = new EntityCollection<ReportingLanguage>(translatableLanguagesCollection);

      referenceLanguagesCollection.Add(new ReportingLanguage(Guid.NewGuid(), 
                                                       ReportingResourceHelper.GetResourceString("No_Reference_Language_Name"),
                                                       string.Empty,
                                                       string.Empty,
                                                       SqlBinary.Null,
                                                       true,
                                                       true));
      _referenceLanguages = new ListCollectionView(referenceLanguagesCollection);
      _referenceLanguages.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));

      // Moves to the first item in DisplayName order, which need not be the placeholder; no
      // reference is loaded here, so the column stays collapsed until a selection command runs.
      _referenceLanguages.MoveCurrentToFirst();

      // Capacity is the number of translatable languages; ignoring case means locales that differ
      // only in letter case share one dictionary.
      _usedDictionaryMap = new Dictionary<string, TranslationDictionary>(_availableLanguages.Count, StringComparer.InvariantCultureIgnoreCase);
    }


    /// <summary>
    /// Copies the grid into _currentTranslationDictionary: non-empty texts are added or
    /// overwritten, and a null or empty text removes the key, so clearing a cell deletes that
    /// translation instead of storing an empty string.
    /// </summary>
    private void SaveCurrentTranslations()
    {
      foreach (TranslationRecord translationRecord in _translationRecords)
      {
        bool translationHasValue = !string.IsNullOrEmpty(translationRecord.Translation);
        if (_currentTranslationDictionary.ContainsKey(translationRecord.Key))
        {
          if (translationHasValue)
          {
            _currentTranslationDictionary[translationRecord.Key] = translationRecord.Translation;
          }
          else
          {
            _currentTranslationDictionary.Remove(translationRecord.Key);
          }
        }
        else
        {
          if (translationHasValue)
          {
            _currentTranslationDictionary.Add(translationRecord.Key, translationRecord.Translation);
          }
        }
      }
    }

    /// <summary>
    /// Returns the cached dictionary for a locale; otherwise it takes the report translation with a
    /// matching locale, ignoring case, or creates and adds a new active one with an empty
    /// dictionary. A new TranslationDictionary built from that translation's entries is cached and
    /// returned, and Validate later writes it back with ReplaceTranslations.
    /// </summary>
    private TranslationDictionary FindTranslationDictionary(string requiredLocale)
    {
      // See if a translation already exists in memory
      if (_usedDictionaryMap.ContainsKey(requiredLocale))
      {
        return _usedDictionaryMap[requiredLocale];
      }

      // Find existing dictionary in the report
      ReportTranslation reportTranslation = null;
      foreach (ReportTranslation translation in Translations)
      {
        if (string.Compare(translation.Locale, requiredLocale, true, CultureInfo.InvariantCulture) == 0)
        {
          reportTranslation = translation;
          break;
        }
      }

      if (reportTranslation == null)
      {
        // Create a new dictionary to be returned
        reportTranslation = new ReportTranslation(Guid.NewGuid(),
                                                  _reportDefinitionId,
                                                  _reportBlockId,
                                                  requiredLocale,
                                                  new TranslationDictionary(_translationRecords.Count),
                                                  SqlBinary.Null,
                                                  true,
                                                  true);

        Translations.Add(reportTranslation);
      }

      TranslationDictionary translationDictionary = new TranslationDictionary(reportTranslation.Translations);
      _usedDictionaryMap.Add(requiredLocale, translationDictionary);

      return translationDictionary;
    }

    private void RemoveRedundantTranslations(TranslationDictionary translationDictionary)
    {
      // Keys are gathered first and removed afterwards, because removing entries while enumerating
      // Keys would break the enumeration.
      List<string> redundantTranslationKeys = FindRedundantTranslations(translationDictionary);

      if (redundantTranslationKeys.Count > 0)
      {
        RemoveTranslations(translationDictionary, redundantTranslationKeys);
      }
    }

    private List<string> FindRedundantTranslations(TranslationDictionary translationDictionary)
    {
      var redundantTranslationKeys = new List<string>();
      foreach (string key in translationDictionary.Keys)
      {
        if (!_localizableTextDictionary.ContainsKey(key))
        {
          redundantTranslationKeys.Add(key);
        }
      }

      return redundantTranslationKeys;
    }

    private static void RemoveTranslations(TranslationDictionary translationDictionary, List<string> redundantTranslationKeys)
    {
      foreach (string key in redundantTranslationKeys)
      {
        translationDictionary.Remove(key);
      }
    }

    #region Command and event handlers

    internal class LanguagSelectionChangedCmd : BaseCommand<ReportLocalizationWindowViewModel>
    {

      public LanguagSelectionChangedCmd(ReportLocalizationWindowViewModel viewModel) : base(viewModel)
      {
      }


      public override void Execute(object parameter)
      {
        // The parameter is the language chosen in the view; anything that is not a
        // ReportingLanguage arrives as null.
        this.ViewModel.LoadTranslationForLanguage(parameter as ReportingLanguage);
      }
    }
    
    internal class ReferenceSelectionChangedCmd : BaseCommand<ReportLocalizationWindowViewModel>
    {

      public ReferenceSelectionChangedCmd(ReportLocalizationWindowViewModel viewModel) : base(viewModel)
      {
      }


      public override void Execute(object parameter)
      {
        // Same handling for the reference language selector.
        this.ViewModel.LoadReferenceForLanguage(parameter as ReportingLanguage);
      }
    }

    internal class OKCmd : SaveAndCloseCmd<BaseLormeNixOwnedEntity>
    {
      public OKCmd(ReportLocalizationWindowViewModel viewModel) : base(viewModel)
      {
      }


      /// <summary>
      /// Executes the command.
      /// </summary>
      public override void Execute(object parameter)
      {
        // Check for broken business rules.
        this.ViewModel.Validate();
        // Validate runs first so the edits are written back before the dialog closes with a true
        // result.
        if (!this.ViewModel.HasErrors)
        {
          this.ViewModel.Close(true);
        }
      }
    }

    internal class CancelCmd : BaseCommand<ReportLocalizationWindowViewModel>
    {
      public CancelCmd(ReportLocalizationWindowViewModel viewModel) : base(viewModel)
      {
      }


      /// <summary>
      /// Executes the command.
      /// </summary>
      public override void Execute(object parameter)
      {
        // Closes with false, so CanClose skips the base checks and the working translations are
        // left as they are.
        this.ViewModel.Close(false);
      }
    }

    #endregion
  }
}
