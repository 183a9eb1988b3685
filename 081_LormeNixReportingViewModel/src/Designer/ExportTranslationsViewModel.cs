/*
 * View model for a dialog that exports report translations to a package file. The constructor
 * groups every active translation by locale and lists one unselected LocaleItem for each active
 * reporting language that has translations. OkCmd validates that at least one language is checked,
 * asks for a target path with a save dialog, closes the dialog, then exports the checked locales'
 * translations through the translation manager and shows a completion message when that succeeds.
 * The base entity is the default reporting language, opened in view mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;

using LormeNix.Infrastructure.ManagerBC;

using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Common;

namespace LormeNix.Reporting.ViewModel.Designer
{
    internal class ExportTranslationsViewModel : BaseViewModel<ReportingLanguage>
    {
        /// <summary>
        /// IsSelected raises no change notification; ExportTranslations and Validate read it only
        /// when they run.
        /// </summary>
        public class LocaleItem
        {
            private bool            _isSelected;
            private ReportingLanguage   _locale;

            public LocaleItem(ReportingLanguage locale)
            {
                _isSelected = false;
                _locale     = locale;
            }

            public ReportingLanguage Locale
            {
                get { return _locale; }
            }

            public bool IsSelected
            {
                get { return _isSelected; }
                set { _isSelected = value; }
            }
        }

        private class OkCmd : ViewModel.Commands.BaseCommand<ExportTranslationsViewModel>
        {
            public OkCmd(ExportTranslationsViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(Object parameter)
            {
                ViewModel.Validate();

                // Proceeds only when validation left no errors; a null error collection counts as
                // none.
                if (ViewModel.Errors == null || ViewModel.Errors.Count == 0)
                {
                    if (ViewModel.GetExportPackagePath() == true)
                    {
                        // The dialog closes before the export runs, so a failed export shows no
                        // completion message and nothing else in this method reports it.
                        ViewModel.Close(true);

                        if( ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>().ExportTranslationsToPackage( ViewModel.PackagePath, ViewModel.ExportTranslations ) == true )
                        {
                            ExportHelper.ShowExportCompleteMessage(ConfirmationUsage.ConfirmDesignerExportComplete);
                        }
                    }
                }
            }
        }

        private class CancelCmd : BaseCommand<ExportTranslationsViewModel>
        {
            public CancelCmd(ExportTranslationsViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(Object parameter)
            {
                ViewModel.Close(false);
            }
        }

        private const String MustSelectLanguageRuleId = "ExportTranslation_MustSelectLanguage";

	    private List<LocaleItem>                                            _languages;
        private Dictionary<String, List<ReportTranslation>>                 _translationsByLocale;
        private String                                                      _packagePath;

        private ICommand _okCommand;
        private ICommand _cancelCommand;

        public ExportTranslationsViewModel() : base(ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().Get(ReportingLanguageBC.DefaultId), EditMode.View)
        {
            _languages = new List<LocaleItem>();

            _translationsByLocale = new Dictionary<String, List<ReportTranslation>>();
            ReportTranslationManagerBC translationManager = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>();
            // Loads the ids returned for a null parent, then each translation one by one; missing
            // or inactive translations are skipped.
            var allTranslations = translationManager.GetIdsByParent(null);
            foreach ( Guid id in allTranslations )
            {
                ReportTranslation translation = translationManager.Get( id );
                if(translation != null && translation.IsActive == true )
                {
                    List<ReportTranslation> existingTranslations;

                    // Grouping uses the dictionary's default comparer, so locale strings that
                    // differ only in case form separate groups.
                    if (_translationsByLocale.TryGetValue( translation.Locale, out existingTranslations ) == true )
                    {
                        existingTranslations.Add( translation );
                    }
                    else
                    {
                        existingTranslations = new List<ReportTranslation>();
                        existingTranslations.Add( translation );
                        _translationsByLocale.Add(translation.Locale, existingTranslations);
                    }
                }
            }

            // Languages are fetched only when some translation exists; a language is listed only
            // if it is active and its locale exactly matches a grouped key.
            if(_translationsByLocale.Count > 0)
            {
                var languages = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().GetReportingLanguages();
                foreach( ReportingLanguage language in languages )
                {
                    if(language.IsActive == true && _translationsByLocale.ContainsKey(language.Locale ) == true)
                    {
                        LocaleItem item = new LocaleItem(language);
                        _languages.Add(item);
                    }
                }
            }
        }

        #region Properties

        public List<LocaleItem> Languages
        {
            get
            {
                return _languages;
            }
        }

        public String PackagePath
        {
            get
            {
                return _packagePath;
            }

            set
            {
                // The comparison ignores case, so a path that changes only in case is not stored
                // and raises no notification.
                if(String.Compare(_packagePath, value, true) != 0 )
                {
                    _packagePath = value;
                    OnNonEntityPropertyChanged("PackagePath");
                }
            }
        }

        /// <summary>
        /// Builds a new list on each read, in the order of the listed languages, from the locales
        /// currently checked.
        /// </summary>
        public ICollection<ReportTranslation>   ExportTranslations
        {
            get
            {
                List<ReportTranslation> translations = new List<ReportTranslation>();

                foreach(LocaleItem item in _languages)
                {
                    List<ReportTranslation> locales;
                    if( item.IsSelected == true && _translationsByLocale.TryGetValue(item.Locale.Locale, out locales ) == true )
                    {
                        translations.AddRange( locales );
                    }
                }

                return translations;
            }
        }

        public ICommand OkCommand
        {
            get
            {
                // Created once on first access and reused after that.
                if (_okCommand == null)
                {
                    _okCommand = new OkCmd(this);
                }
                return _okCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new CancelCmd(this);
                }
                return _cancelCommand;
            }
        }

        #endregion

        #region Public Methods

        public override void Validate()
        {
            _errors.Clear();

            Boolean oneLanguageIsChecked = false;
            // Stops at the first checked item; an empty language list leaves the flag false and
            // gives the error.
            foreach(LocaleItem item in _languages)
            {
                oneLanguageIsChecked = item.IsSelected;
                if(oneLanguageIsChecked == true )
                {
                    break;
                }
            }

            if (oneLanguageIsChecked == false)
            {
                // The broken rule is recorded against the entity's Languages property.
                _errors.Add(new BrokenRule(Entity, "Languages", MustSelectLanguageRuleId));
            }
        }

        #endregion

        public override bool CanClose(bool closeResult) => true;
    
	    #region HelperMethods
    
	    private bool GetExportPackagePath()
        {
            // select path to save package to.
            SaveFileDialog dlg = new SaveFileDialog();
            // Starts in the last export folder, with the documents folder passed as the
            // alternative.
            dlg.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousExportPath, PathHelper.DocumentsFolder);
            dlg.OverwritePrompt = true;
            dlg.RestoreDirectory = true;

            dlg.Filter = ReportingResourceHelper.GetResourceString("LormeNix_TranslationPackageFile_Filter");

            Boolean? result = dlg.ShowDialog(WindowHelper.GetActiveWindow());
            if (result == true)
            {
                String path = dlg.FileName;
                // Remembers the chosen folder for the next export.
                ReportDesignerSettings.Instance.PreviousExportPath = System.IO.Path.GetDirectoryName(path);

                // Set through the property, so the change notification is raised.
                this.PackagePath = path;
                return true;
            }

            return false;
        }
	
	    #endregion
    }
}
