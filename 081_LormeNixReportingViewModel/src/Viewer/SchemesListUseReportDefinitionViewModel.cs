/*
 * Lists the output schemes that use one report definition and lets the user edit or delete the
 * selected scheme. The user can also ask for the report itself to be deleted once no scheme refers
 * to it. Schemes the user isn't allowed to see are only counted, and that count drives
 * HasHiddenSchemes and HiddenSchemesText. After a successful edit or delete, ProcessSchemeChange
 * sets SchemesChanged, changes the button text from Cancel to Close and reloads the list from
 * OutputSchemeManagerBC. DeleteReport deletes nothing itself; it sets TryDeleteReport and closes,
 * leaving both flags for the caller to read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions ;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Controls;
using static LormeNix.Reporting.Controls.HelpProvider;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;


namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class SchemesListUseReportDefinitionViewModel : BaseViewModel
    {
        #region Private/Protected Fields

        /// <summary>
        /// Kept so the list can be queried again after a scheme changes.
        /// </summary>
        private ReportDefinition _reportDefinition;

        private SchemeDescriptor _selectedDescriptor;
        /// <summary>
        /// Sorted by name and replaced with a new list on every populate.
        /// </summary>
        private List<SchemeDescriptor> _visibleSchemes;
        /// <summary>
        /// Counts the schemes whose IsAllowed is false; they are never shown.
        /// </summary>
        private int _hiddenSchemes;

        /// <summary>
        /// Set by any successful edit or delete and never reset here.
        /// </summary>
        private bool _schemesChanged;
        private bool _tryDeleteReport;
        /// <summary>
        /// Button caption: Cancel at first, switched to Close by ProcessSchemeChange.
        /// </summary>
        private string _cancelOrClose;

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the backing list itself, so replacing it in PopulateVisibleSchemes needs the
        /// VisibleSchemes notification raised in RefreshVisibleSchemes.
        /// </summary>
        public IEnumerable VisibleSchemes => _visibleSchemes;

        public SchemeDescriptor SelectedSchemeDescriptor
        {
            get
            {
                return _selectedDescriptor;
            }
            set
            {
                // Compares by reference, so assigning the same descriptor again raises no
                // notification.
                if (ReferenceEquals(_selectedDescriptor, value) == false)
                {
                    _selectedDescriptor = value;
                    OnNonEntityPropertyChanged("SelectedSchemeDescriptor");
                }
            }
        }

        public string CancelOrClose
        {
            get
            {
                return _cancelOrClose;
            }
            set
            {
                if (_cancelOrClose != value)
                {
                    _cancelOrClose = value;
                    OnNonEntityPropertyChanged("CancelOrClose");
                }
            }
        }

        public string HiddenSchemesText
        {
            get
            {
                // With 1 hidden scheme the singular text is returned; with 3, the format string
                // gets 3 inserted using the invariant culture; with 0, the text is empty.
                if (_hiddenSchemes == 1)
                    return ReportingResourceHelper.GetResourceString("SecuredReport_InUseByScheme");
                else if (_hiddenSchemes > 1)
                    return string.Format(CultureInfo.InvariantCulture,
                                         ReportingResourceHelper.GetResourceString("SecuredReport_InUseBySchemes_Format"),
                                         _hiddenSchemes);

                return string.Empty;
            }
        }

        public bool HasHiddenSchemes => (_hiddenSchemes > 0);

        public bool SchemesChanged
        {
            get { return _schemesChanged; }
            private set { _schemesChanged = value; }
        }

        public bool TryDeleteReport
        {
            get { return _tryDeleteReport; }
            private set { _tryDeleteReport = value; }
        }

        #endregion

        #region Commands

        public DelegateCommand EditSchemeCommand { get; private set; }
        public DelegateCommand DeleteSchemeCommand { get; private set; }
        public DelegateCommand DeleteReportCommand { get; private set; }

        #endregion

        #region SchemeDescriptor

        /// <summary>
        /// A lightweight object to give read access to just the properties of an OutputScheme
        /// that we need, rather than the whole entity, to save time re-reading it.
        /// </summary>
        public class SchemeDescriptor
        {
            /// <summary>
            /// Each property reads through to this scheme when accessed, so later changes to the
            /// wrapped object show up.
            /// </summary>
            private OutputScheme _scheme;

            public SchemeDescriptor(OutputScheme scheme)
            {
                _scheme = scheme;
            }

            public OutputScheme Scheme => _scheme;

            public Guid Id => _scheme.Id;

            public string Name => _scheme.UiName;

            public string Description => _scheme.UiDescription;

            public SharedImage SharedImage => _scheme.SharedImage;
        }

        #endregion

        #region SchemeNameComparer

        private class SchemeNameComparer : IComparer<SchemeDescriptor>
        {
            public int Compare(SchemeDescriptor x, SchemeDescriptor y)
            {
                // string.Compare without a culture argument compares using the current culture,
                // and a null name sorts before any other.
                return string.Compare(x.Name, y.Name);
            }
        }

        #endregion

        public SchemesListUseReportDefinitionViewModel(ReportDefinition repDef, EntityCollection<OutputScheme> schemesList)
        {
            _schemesChanged = false;
            _tryDeleteReport = false;

            _reportDefinition = repDef;

            // default the Cancel/Close button text to cancel given that we don't need any changes
            _cancelOrClose = ReportingResourceHelper.GetResourceString("ButtonText_Cancel");

            // The list is filled before the commands are created, so their CanExecute checks see
            // populated data from the start.
            PopulateVisibleSchemes(schemesList);

            EditSchemeCommand = new DelegateCommand(EditScheme, CanExecuteSchemeCommand);
            DeleteSchemeCommand = new DelegateCommand(DeleteScheme, CanExecuteSchemeCommand);
            DeleteReportCommand = new DelegateCommand(DeleteReport, CanExecuteDeleteReportCommand);
        }

        /// <summary>
        /// Take the list of allowed schemes and populate the visible schemes
        /// collection and the hidden schemes count.
        /// </summary>
        private void PopulateVisibleSchemes(EntityCollection<OutputScheme> schemesList)
        {
            // Both the count and the list are reset so a refresh replaces the earlier results
            // instead of adding to them. For example, A (allowed), B (not allowed) and C (allowed)
            // give the visible list [A, C] and a hidden count of 1.
            _hiddenSchemes = 0;
            _visibleSchemes = new List<SchemeDescriptor>();

            foreach (var scheme in schemesList)
            {
                if (scheme.IsAllowed)
                    _visibleSchemes.Add(new SchemeDescriptor(scheme));
                else
                    _hiddenSchemes++;
            }

            _visibleSchemes.Sort(new SchemeNameComparer());
        }

        private void RefreshVisibleSchemes()
        {
            // Queries the store again for the report definition instead of reusing the collection
            // passed to the constructor.
            var schemesList = OutputSchemeManagerBC.GetSchemesUseReportDefinition(_reportDefinition);
            PopulateVisibleSchemes(schemesList);

            // The hidden count and the list both come from the new query, so all three dependent
            // properties are notified.
            OnNonEntityPropertyChanged("VisibleSchemes");
            OnNonEntityPropertyChanged("HasHiddenSchemes");
            OnNonEntityPropertyChanged("HiddenSchemesText");
        }

        #region CanExecute and Execute methods

        /// <summary>
        /// Shared by the edit and delete commands; both read SelectedSchemeDescriptor.Scheme
        /// without a further null check.
        /// </summary>
        private bool CanExecuteSchemeCommand(object parameter)
        {
            return SelectedSchemeDescriptor != null;
        }

        private void EditScheme(object parameter)
        {
            var selectedScheme = SelectedSchemeDescriptor.Scheme;

            // Runs on the listed scheme itself, before the clone below is taken.
            ReportDefinitionManagerBC.RealiseTemplatesForEntity<OutputScheme>(null, selectedScheme, false);

            var editWindow = new OutputSchemeConfigurationWindow();
            // The dialog edits a clone, so the listed scheme is left alone; a true result triggers
            // a reload from the store instead of copying values back.
            var viewModel = new OutputSchemeConfigurationViewModel(selectedScheme.Clone() as OutputScheme, EditMode.Edit);
            editWindow.DataContext = viewModel;

            var result = editWindow.ShowDialog();

            if (result.GetValueOrDefault())
            {
                ProcessSchemeChange();
            }
        }

        private bool CanExecuteDeleteReportCommand(object parameter)
        {
            // Deleting the report is allowed only when there are no visible and no hidden schemes;
            // for example, 0 visible and 2 hidden still returns false.
            if ((_visibleSchemes != null) && (_visibleSchemes.Count > 0))
                return false;

            if (HasHiddenSchemes)
                return false;

            return true;
        }

        private void DeleteReport(object parameter)
        {
            // The flag is set before closing so it is already true when the caller reacts to the
            // close.
            TryDeleteReport = true;
            Close(true);
        }

        private void DeleteScheme(object parameter)
        {
            var selectedScheme = SelectedSchemeDescriptor.Scheme;

            var deleteResult = MessageBox.Show(ReportingResourceHelper.GetResourceString("OutputScheme_Delete_Confirm"),
                                               ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                                               MessageBoxButton.YesNo,
                                               MessageBoxImage.Warning);

            // Only an explicit Yes goes on to delete; No leaves everything unchanged.
            if (deleteResult == MessageBoxResult.Yes)
            {
                // If the delete reports broken rules, they are shown and the method returns, so
                // the list is not reloaded and SchemesChanged stays as it was.
                var brokenRules = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().Delete(selectedScheme);
                if ((brokenRules != null) && (brokenRules.Count > 0))
                {
                    ShowErrorMessages(brokenRules);
                    return;
                }
                ProcessSchemeChange();
            }
        }

        private void ProcessSchemeChange()
        {
            // Used by both edit and delete after a successful change, so the flag, the button text
            // and the list are always updated together.
            SchemesChanged = true;
            CancelOrClose = ReportingResourceHelper.GetResourceString("ButtonText_Close");
            RefreshVisibleSchemes();
        }

        #endregion
    }
}
