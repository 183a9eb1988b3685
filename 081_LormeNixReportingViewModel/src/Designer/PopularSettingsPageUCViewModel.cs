/*
 * Backs a settings page that edits either report designer or report composer preferences, chosen
 * by which constructor runs. A constructor copies the current values from the matching settings
 * singleton into private fields. Each size string is wrapped in a SizeDescriptor so that bound
 * text edits are parsed and their errors are remembered. Property setters change only these fields
 * and raise change notifications. Nothing is written until Save copies the fields back into the
 * same singleton and pushes the ruler options to the owning main view model. SaveDefaultsCommand
 * runs Validation over the size descriptors and, only if no error is found, writes a subset of the
 * values as strings into the matching defaults store and saves it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Composer;
using System.Globalization;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Derives from BaseViewModel, which supplies the change notification methods and the
    /// UpdateProperty and UpdateNonEntityProperty helpers that several setters call unqualified.
    /// </summary>
    public class PopularSettingsPageUCViewModel : BaseViewModel
    {

        #region Constants

        /// <summary>
        /// Stored ruler unit strings. Loading compares against _inches with case-sensitive
        /// equality, so any other stored value, including null or "inches", reads as centimeters
        /// and is saved back as "Centimeters".
        /// </summary>
        private const string _inches		 = "Inches";
        private const string _centimeters	 = "Centimeters";

        #endregion Constants

        #region Fields (29) 

        /// <summary>
        /// Each constructor sets only one of these two view models; InComposerMode, Save and
        /// ResynchExportProperties depend on which one is non-null.
        /// </summary>
        private DesignerMainViewModel _designerMainViewModel;
        private ComposerMainViewModel _composerMainViewModel;

        private bool _showHorizontalRuler;
        private bool _showVerticalRuler;
        private bool _mesurementUnitsIsInches;
        /// <summary>
        /// Size fields hold the parsed value plus the last parse error; in composer mode the
        /// header, body and footer descriptors are never created and stay null.
        /// </summary>
        private SizeDescriptor _defaultHeaderHeight;
        private SizeDescriptor _defaultBodyHeight;
        private SizeDescriptor _defaultFooterHeight;
        private SizeDescriptor _defaultPageLeftMargin;
        private SizeDescriptor _defaultPageTopMargin;
        private SizeDescriptor _defaultPageRightMargin;
        private SizeDescriptor _defaultPageBottomMargin;
        /// <summary>
        /// Holds the chosen entry from the page size manager; both Save methods and both defaults
        /// writers read its Width and Height, so it must be non-null when saving.
        /// </summary>
        private ReportingRequiredPageSize _defaultPageSize;
        private bool _defaultPortraitOrientation;

        private bool _confirmReportItemDeletion;

        private bool _confirmExportCompletion;
        /// <summary>
        /// Set once the user changes ConfirmExportCompletion through its setter and not cleared in
        /// this class; from then on ResynchExportProperties no longer overwrites the field from
        /// settings.
        /// </summary>
        private bool _confirmExportCompletionModified;

        private bool _confirmAzurePackageOperations;

        private bool _confirmFilePackageOperations;

        private bool _expandParentInInsertion;

        private bool _showCategoryImageInSelections;

        private bool _preferLargeInsertButtons;
        private bool _preferLargeFormatButtons;

        /// <summary>
        /// Default and alternate units are kept distinct by the two filtered views below; each
        /// setter refreshes the other unit's view.
        /// </summary>
        private InsertionSizeUnits _defaultInsertionSizeUnits;
        private InsertionSizeUnits _alternateInsertionSizeUnits;

        /// <summary>
        /// One list of every InsertionSizeUnits value backs both views; each view filters it
        /// differently, and the list itself is not edited here.
        /// </summary>
        private List<InsertionSizeUnits> _availableInsertionSizeUnits;
        private readonly ListCollectionView _availableDefaultInsertionSizeUnits;
        private readonly ListCollectionView _availableAlternativeInsertionSizeUnits;

        private readonly ICommand _saveDefaultsCommand;

        #endregion Fields

        #region Constructors (2) 

        /// <summary>
        /// Designer mode loads every setting this page edits from ReportDesignerSettings, including
        /// the header, body and footer heights and the insertion-unit options.
        /// </summary>
        public PopularSettingsPageUCViewModel(DesignerMainViewModel designerMainViewModel)
        {
            _designerMainViewModel = designerMainViewModel;

            _showHorizontalRuler = ReportDesignerSettings.Instance.ShowHorizontalRuler;
            _showVerticalRuler = ReportDesignerSettings.Instance.ShowVerticalRuler;
            _mesurementUnitsIsInches = ReportDesignerSettings.Instance.MeasurementUnitOfRuler == _inches;

            // Horizontal margins are created relative to width and vertical ones relative to
            // height, the same axis split the composer constructor uses.
            _defaultPageLeftMargin = new SizeDescriptor(CreateDesignSize(ReportDesignerSettings.Instance.DefaultPageLeftMargin, RelativeTo.Width));
            _defaultPageRightMargin = new SizeDescriptor(CreateDesignSize(ReportDesignerSettings.Instance.DefaultPageRightMargin, RelativeTo.Width));
            _defaultPageTopMargin = new SizeDescriptor(CreateDesignSize(ReportDesignerSettings.Instance.DefaultPageTopMargin, RelativeTo.Height));
            _defaultPageBottomMargin = new SizeDescriptor(CreateDesignSize(ReportDesignerSettings.Instance.DefaultPageBottomMargin, RelativeTo.Height));
            _defaultHeaderHeight = new SizeDescriptor(CreateDesignSize(ReportDesignerSettings.Instance.DefaultHeaderHeight, RelativeTo.Height));
            _defaultBodyHeight = new SizeDescriptor(CreateDesignSize(ReportDesignerSettings.Instance.DefaultBodyHeight, RelativeTo.Height));
            _defaultFooterHeight = new SizeDescriptor(CreateDesignSize(ReportDesignerSettings.Instance.DefaultFooterHeight, RelativeTo.Height));

            double width = ReportDesignerSettings.Instance.DefaultRequiredPageSizeWidth;
            double height = ReportDesignerSettings.Instance.DefaultRequiredPageSizeHeight;
            // The stored width and height are turned back into a page size entry by the manager,
            // so the page works with an entity rather than raw numbers; Save later reads Width and
            // Height back from it.
            _defaultPageSize = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingPageSize(width, height);
            _defaultPortraitOrientation = ReportDesignerSettings.Instance.DefaultPortraitOrientation;

            _confirmReportItemDeletion = ReportDesignerSettings.Instance.ConfirmReportItemDeletion;

            _confirmExportCompletion = ReportDesignerSettings.Instance.ConfirmExportCompletion;

            _confirmAzurePackageOperations = ReportDesignerSettings.Instance.ConfirmAzurePackagedReportingOperations;

            _confirmFilePackageOperations = ReportDesignerSettings.Instance.ConfirmFilePackagedReportingOperations;

            _expandParentInInsertion = ReportDesignerSettings.Instance.ExpandParentInInsertion;

            _defaultInsertionSizeUnits = ReportDesignerSettings.Instance.DefaultInsertionSizeUnits;
            _alternateInsertionSizeUnits = ReportDesignerSettings.Instance.AlternateInsertionSizeUnits;

            _showCategoryImageInSelections = ReportDesignerSettings.Instance.ShowCategoryImageInSelections;

            _preferLargeInsertButtons = ReportDesignerSettings.Instance.PreferLargeInsertButtons;
            _preferLargeFormatButtons = ReportDesignerSettings.Instance.PreferLargeFormatButtons;

            // Both filter delegates read the default and alternate unit fields assigned above, so
            // those fields are already set when the views first evaluate their filters.
            _availableInsertionSizeUnits = EnumHelper<InsertionSizeUnits>.GetValuesList();
            _availableDefaultInsertionSizeUnits = new ListCollectionView(_availableInsertionSizeUnits);
            _availableDefaultInsertionSizeUnits.Filter = IsValidDefaultInsertionSizeUnit;

            _availableAlternativeInsertionSizeUnits = new ListCollectionView(_availableInsertionSizeUnits);
            _availableAlternativeInsertionSizeUnits.Filter = IsValidAlternativeInsertionSizeUnit;

            _saveDefaultsCommand = new DelegateCommand(SaveDefaults);
        }

        /// <summary>
        /// Composer mode loads only rulers, page margins, page size, orientation, export
        /// confirmation and category images from ReportComposerSettings; every other field keeps
        /// its type default, and the header, body and footer descriptors stay null.
        /// </summary>
        public PopularSettingsPageUCViewModel(ComposerMainViewModel composerMainViewModel)
        {
            _composerMainViewModel = composerMainViewModel;

            _showHorizontalRuler = ReportComposerSettings.Instance.ShowHorizontalRuler;
            _showVerticalRuler = ReportComposerSettings.Instance.ShowVerticalRuler;
            _mesurementUnitsIsInches = ReportComposerSettings.Instance.MeasurementUnitOfRuler == _inches;

            _defaultPageLeftMargin = new SizeDescriptor(CreateDesignSize(ReportComposerSettings.Instance.DefaultPageLeftMargin, RelativeTo.Width));
            _defaultPageRightMargin = new SizeDescriptor(CreateDesignSize(ReportComposerSettings.Instance.DefaultPageRightMargin, RelativeTo.Width));
            _defaultPageTopMargin = new SizeDescriptor(CreateDesignSize(ReportComposerSettings.Instance.DefaultPageTopMargin, RelativeTo.Height));
            _defaultPageBottomMargin = new SizeDescriptor(CreateDesignSize(ReportComposerSettings.Instance.DefaultPageBottomMargin, RelativeTo.Height));

            double width = ReportComposerSettings.Instance.DefaultRequiredPageSizeWidth;
            double height = ReportComposerSettings.Instance.DefaultRequiredPageSizeHeight;
            // Same page size lookup as in designer mode, using the composer's stored width and
            // height.
            _defaultPageSize = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingPageSize(width, height);

            _defaultPortraitOrientation = ReportComposerSettings.Instance.DefaultPortraitOrientation;

            _confirmExportCompletion = ReportComposerSettings.Instance.ConfirmExportCompletion;

            _saveDefaultsCommand = new DelegateCommand(SaveDefaults);

            _showCategoryImageInSelections = ReportComposerSettings.Instance.ShowCategoryImageInSelections;
        }

        #endregion Constructors

        #region Properties (29) 

        public DesignerMainViewModel DesignerMainViewModel
        {
            get 
            {
                return _designerMainViewModel;
            }
        }

        public ComposerMainViewModel ComposerMainViewModel
        {
            get 
            {
                return _composerMainViewModel;
            }
        }

        /// <summary>
        /// Mode test used by Save, SaveDefaults and Validation; a null passed to the composer
        /// constructor would leave this false and send saving down the designer path.
        /// </summary>
        public bool InComposerMode
        {
            get
            {
                return _composerMainViewModel != null;
            }
        }

        /// <summary>
        /// Ruler options notify through OnNonEntityPropertyChanged, and on Save they are copied to
        /// the owning main view model as well as to settings.
        /// </summary>
        public bool ShowHorizontalRuler
        {
            get
            {
                return _showHorizontalRuler;
            }
            set
            {
                if (_showHorizontalRuler != value)
                {
                    _showHorizontalRuler = value;
                    OnNonEntityPropertyChanged("ShowHorizontalRuler");
                }
            }
        }

        public bool ShowVerticalRuler
        {
            get
            {
                return _showVerticalRuler;
            }
            set
            {
                if (_showVerticalRuler != value)
                {
                    _showVerticalRuler = value;
                    OnNonEntityPropertyChanged("ShowVerticalRuler");
                }
            }
        }

        /// <summary>
        /// True means inches; the flag is turned into a unit string only when saving.
        /// </summary>
        public bool MeasurementUnitsIsInches
        {
            get
            {
                return _mesurementUnitsIsInches;
            }
            set
            {
                if (_mesurementUnitsIsInches != value)
                {
                    _mesurementUnitsIsInches = value;
                    OnNonEntityPropertyChanged("MeasurementUnitsIsInches");
                }
            }
        }

        /// <summary>
        /// Shows the size through DisplayOriginal and returns null when the descriptor was never
        /// created, as in composer mode; the setter then does nothing.
        /// </summary>
        public string DefaultHeaderHeight
        {
            get
            {
                if (_defaultHeaderHeight != null)
                {
                    return _defaultHeaderHeight.Size.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_defaultHeaderHeight != null)
                {
                    // UpdateSize throws ArgumentException for text it cannot accept; the exception
                    // leaves this setter before the notification, while the message stays on the
                    // descriptor for Validation.
                    _defaultHeaderHeight.UpdateSize(value);
                    OnPropertyChanged("DefaultHeaderHeight");
                }
            }
        }

        public string DefaultBodyHeight
        {
            get
            {
                if (_defaultBodyHeight != null)
                {
                    return _defaultBodyHeight.Size.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_defaultBodyHeight != null)
                {
                    _defaultBodyHeight.UpdateSize(value);
                    OnPropertyChanged("DefaultBodyHeight");
                }
            }
        }

        public string DefaultFooterHeight
        {
            get
            {
                if (_defaultFooterHeight != null)
                {
                    return _defaultFooterHeight.Size.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_defaultFooterHeight != null)
                {
                    _defaultFooterHeight.UpdateSize(value);
                    OnPropertyChanged("DefaultFooterHeight");
                }
            }
        }

        /// <summary>
        /// Same pattern as the height properties, for a margin created relative to page width.
        /// </summary>
        public string DefaultPageLeftMargin
        {
            get
            {
                if (_defaultPageLeftMargin != null)
                {
                    return _defaultPageLeftMargin.Size.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_defaultPageLeftMargin != null)
                {
                    _defaultPageLeftMargin.UpdateSize(value);
                    OnPropertyChanged("DefaultPageLeftMargin");
                }
            }
        }

        /// <summary>
        /// Top and bottom margins are created relative to page height.
        /// </summary>
        public string DefaultPageTopMargin
        {
            get
            {
                if (_defaultPageTopMargin != null)
                {
                    return _defaultPageTopMargin.Size.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_defaultPageTopMargin != null)
                {
                    _defaultPageTopMargin.UpdateSize(value);
                    OnPropertyChanged("DefaultPageTopMargin");
                }
            }
        }

        public string DefaultPageRightMargin
        {
            get
            {
                if (_defaultPageRightMargin != null)
                {
                    return _defaultPageRightMargin.Size.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_defaultPageRightMargin != null)
                {
                    _defaultPageRightMargin.UpdateSize(value);
                    OnPropertyChanged("DefaultPageRightMargin");
                }
            }
        }

        public string DefaultPageBottomMargin
        {
            get
            {
                if (_defaultPageBottomMargin != null)
                {
                    return _defaultPageBottomMargin.Size.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_defaultPageBottomMargin != null)
                {
                    _defaultPageBottomMargin.UpdateSize(value);
                    OnPropertyChanged("DefaultPageBottomMargin");
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read: the manager is queried again and only active sizes with both
        /// Height and Width set are kept, so each get returns a new view.
        /// </summary>
        public ListCollectionView AvailablePageSizes
        {
            get
            {
                var retVal = new List<ReportingRequiredPageSize>();

                foreach (var reportingPageSize in ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingRequiredPageSizes())
                {
                    if (reportingPageSize.IsActive)
                    {
                        if (reportingPageSize.Height.HasValue)
                        {
                            if (reportingPageSize.Width.HasValue)
                            {
                                retVal.Add(reportingPageSize);
                            }
                        }
                    }
                }
                
                ListCollectionView availablePageSizes = new ListCollectionView(retVal);

                // Sorted by DisplayName in ascending order, so entries named Legal, A4 and Letter
                // show as A4, Legal, Letter.
                availablePageSizes.SortDescriptions.Add(new System.ComponentModel.SortDescription("DisplayName", System.ComponentModel.ListSortDirection.Ascending));

                return availablePageSizes;
            }
        }

        public ReportingRequiredPageSize DefaultPageSize
        {
            get
            {
                return _defaultPageSize;
            }
            set
            {
                // Compared by reference, so a different instance with the same values still counts
                // as a change and raises notification.
                if (!ReferenceEquals(_defaultPageSize, value))
                {
                    _defaultPageSize = value;
                    OnPropertyChanged("DefaultPageSize");
                }
            }
        }

        public bool DefaultPortraitOrientation
        {
            get
            {
                return _defaultPortraitOrientation;
            }
            set
            {
                if (_defaultPortraitOrientation != value)
                {
                    _defaultPortraitOrientation = value;
                    OnPropertyChanged("DefaultPortraitOrientation");
                }
            }
        }

        /// <summary>
        /// Loaded and saved only in designer mode; in composer mode it stays false and is not
        /// written.
        /// </summary>
        public bool ConfirmReportItemDeletion
        {
            get
            {
                return _confirmReportItemDeletion;
            }
            set
            {
                if (_confirmReportItemDeletion != value)
                {
                    _confirmReportItemDeletion = value;
                    OnPropertyChanged("ConfirmReportItemDeletion");
                }
            }
        }

        public bool ConfirmExportCompletion
        {
            get
            {
                return _confirmExportCompletion;
            }
            set
            {
                // The flag is set only when UpdateNonEntityProperty reports a change, marking the
                // value as chosen here rather than loaded.
                if (UpdateNonEntityProperty("ConfirmExportCompletion", ref _confirmExportCompletion, value))
                {
                    _confirmExportCompletionModified = true;
                }
            }
        }

        public bool ConfirmAzurePackageOperations
        {
            get
            {
                return _confirmAzurePackageOperations;
            }
            set
            {
                // Unlike ConfirmExportCompletion, no modified flag is kept, so
                // ResynchExportProperties never touches this value.
                UpdateNonEntityProperty("ConfirmAzurePackageOperations", ref _confirmAzurePackageOperations, value);
            }
        }

        public bool ConfirmFilePackageOperations
        {
            get
            {
                return _confirmFilePackageOperations;
            }
            set
            {
                UpdateNonEntityProperty("ConfirmFilePackageOperations", ref _confirmFilePackageOperations, value);
            }
        }

        /// <summary>
        /// Designer-only setting, written both to designer settings and to designer defaults.
        /// </summary>
        public bool ExpandParentInInsertion
        {
            get
            {
                return _expandParentInInsertion;
            }
            set
            {
                if (_expandParentInInsertion != value)
                {
                    _expandParentInInsertion = value;
                    OnPropertyChanged("ExpandParentInInsertion");
                }
            }
        }

        public ListCollectionView AvailableDefaultInsertionSizeUnits
        {
            get
            {
                return _availableDefaultInsertionSizeUnits;
            }
        }

        public ListCollectionView AvailableAlternativeInsertionSizeUnits
        {
            get
            {
                return _availableAlternativeInsertionSizeUnits;
            }
        }

        public InsertionSizeUnits DefaultInsertionSizeUnits
        {
            get
            {
                return _defaultInsertionSizeUnits;
            }
            set
            {
                if (UpdateProperty("DefaultInsertionSizeUnits", ref _defaultInsertionSizeUnits, value))
                {
                    // Re-runs the alternate view's filter so the newly chosen default drops out of
                    // that list and the previous default reappears; moving the default from X to Y
                    // hides Y and shows X among the alternate choices.
                    _availableAlternativeInsertionSizeUnits.Refresh();
                    OnPropertyChanged("AvailableAlternativeInsertionSizeUnits");
                }
            }
        }

        public InsertionSizeUnits AlternateInsertionSizeUnits
        {
            get
            {
                return _alternateInsertionSizeUnits;
            }
            set
            {
                if (UpdateProperty("AlternateInsertionSizeUnits", ref _alternateInsertionSizeUnits, value))
                {
                    // Mirror of the default setter: the default view is refiltered so it does not
                    // offer the current alternate unit.
                    _availableDefaultInsertionSizeUnits.Refresh();
                    OnPropertyChanged("AvailableDefaultInsertionSizeUnits");
                }
            }
        }

        /// <summary>
        /// Runs SaveDefaults, which validates before writing anything to a defaults store.
        /// </summary>
        public ICommand SaveDefaultsCommand
        {
            get
            {
                return _saveDefaultsCommand;
            }
        }

        /// <summary>
        /// Loaded and saved in both modes but not written to either defaults store.
        /// </summary>
        public bool ShowCategoryImageInSelections
        {
            get
            {
                return _showCategoryImageInSelections;
            }
            set
            {
                if (_showCategoryImageInSelections != value)
                {
                    _showCategoryImageInSelections = value;
                    OnPropertyChanged("ShowCategoryImageInSelections");
                }
            }
        }
           
        /// <summary>
        /// Designer-only setting, saved to settings but not to defaults.
        /// </summary>
        public bool PreferLargeInsertButtons
        {
            get
            {
                return _preferLargeInsertButtons;
            }
            set
            {
                if (_preferLargeInsertButtons != value)
                {
                    _preferLargeInsertButtons = value;
                    OnPropertyChanged("PreferLargeInsertButtons");
                }
            }
        }

        public bool PreferLargeFormatButtons
        {
            get
            {
                return _preferLargeFormatButtons;
            }
            set
            {
                if (_preferLargeFormatButtons != value)
                {
                    _preferLargeFormatButtons = value;
                    OnPropertyChanged("PreferLargeFormatButtons");
                }
            }
        }

        #endregion Properties

        #region Methods (12) 

        // Public Methods (3) 

        public void ResynchExportProperties()
        {
            // Reloads the export confirmation from the current settings, but only while the user
            // has not changed it on this page; the designer check comes first, and each
            // constructor sets only one of the two view models.
            if (!_confirmExportCompletionModified)
            {
                if (_designerMainViewModel != null)
                {
                    UpdateNonEntityProperty("ConfirmExportCompletion", ref _confirmExportCompletion, ReportDesignerSettings.Instance.ConfirmExportCompletion);
                }
                else if (_composerMainViewModel != null)
                {
                    UpdateNonEntityProperty("ConfirmExportCompletion", ref _confirmExportCompletion, ReportComposerSettings.Instance.ConfirmExportCompletion);
                }
            }
        }

        /// <summary>
        /// Writes the edited values into the current mode's live settings singleton and updates the
        /// ruler state of its main view model; it does not run Validation itself.
        /// </summary>
        public void Save()
        {
			if (InComposerMode)
			{
				SaveComposerSettings();
			}
			else
			{
				SaveDesignerSettings();
			}
        }		
		
        /// <summary>
        /// Collects one BrokenRule for each size descriptor whose last UpdateSize failed. Every
        /// rule uses the key "Size" and a null first argument, so only the message tells them
        /// apart. An empty list means every size was accepted.
        /// </summary>
        public List<BrokenRule> Validation()
		{
			List<BrokenRule> result = new List<BrokenRule>();

            // An error message is null before any edit and empty after a successful one;
            // IsNullOrEmpty treats both as valid.
            if (!string.IsNullOrEmpty(_defaultPageLeftMargin.ErrorMessage))
            {
                result.Add(new BrokenRule(null, "Size", _defaultPageLeftMargin.ErrorMessage));
            }

            if (!string.IsNullOrEmpty(_defaultPageRightMargin.ErrorMessage))
            {
                result.Add(new BrokenRule(null, "Size", _defaultPageRightMargin.ErrorMessage));
            }

            if (!string.IsNullOrEmpty(_defaultPageTopMargin.ErrorMessage))
            {
                result.Add(new BrokenRule(null, "Size", _defaultPageTopMargin.ErrorMessage));
            }

            if (!string.IsNullOrEmpty(_defaultPageBottomMargin.ErrorMessage))
            {
                result.Add(new BrokenRule(null, "Size", _defaultPageBottomMargin.ErrorMessage));
            }
            
            // Header, body and footer are checked only in designer mode, because the composer
            // constructor never creates those descriptors.
            if (!InComposerMode)
            {
                if (!string.IsNullOrEmpty(_defaultHeaderHeight.ErrorMessage))
                {
                    result.Add(new BrokenRule(null, "Size", _defaultHeaderHeight.ErrorMessage));
                }

                if (!string.IsNullOrEmpty(_defaultBodyHeight.ErrorMessage))
                {
                    result.Add(new BrokenRule(null, "Size", _defaultBodyHeight.ErrorMessage));
                }

                if (!string.IsNullOrEmpty(_defaultFooterHeight.ErrorMessage))
                {
                    result.Add(new BrokenRule(null, "Size", _defaultFooterHeight.ErrorMessage));
                }
            }

			return result;
		}

        // Private Methods (9) 

        private static DesignRSize CreateDesignSize(string initialValue, RelativeTo relativeTo)
        {
            // A throwaway ObservableItem built with a null argument serves only as a factory for
            // an RSize tied to the given axis, which is then wrapped in a DesignRSize.
            var rSize = new DesignerModel.ObservableItem(null).CreateRDLRSize(relativeTo);
            DesignRSize designRSize = new DesignRSize(null, rSize);

            // A null or empty stored value is not assigned, so the size keeps whatever the new
            // RSize starts with.
            if (!string.IsNullOrEmpty(initialValue))
            {
                // Stored values go in through Original, while user edits go through
                // DisplayOriginal; Save writes Original back, so the stored form is what
                // round-trips between sessions.
                designRSize.Original = initialValue;
            }

            return designRSize;
        }

        /// <summary>
        /// Filter for the default-unit view: Unset and the current alternate unit are hidden, and
        /// any item that is not an InsertionSizeUnits is rejected.
        /// </summary>
        private bool IsValidDefaultInsertionSizeUnit(object obj)
        {
            if (obj is InsertionSizeUnits)
            {
                InsertionSizeUnits value = (InsertionSizeUnits)obj;

                return (value != InsertionSizeUnits.Unset) &&
                       (value != _alternateInsertionSizeUnits);
            }

            return false;
        }
        
        /// <summary>
        /// Mirror of the default-unit filter that hides Unset and the current default unit, so
        /// these two lists can't offer the same value for both choices.
        /// </summary>
        private bool IsValidAlternativeInsertionSizeUnit(object obj)
        {
            if (obj is InsertionSizeUnits)
            {
                InsertionSizeUnits value = (InsertionSizeUnits)obj;

                return (value != InsertionSizeUnits.Unset) &&
                       (value != _defaultInsertionSizeUnits);
            }

            return false;
        }

		/// <summary>
		/// Copies every field the designer constructor loaded back into ReportDesignerSettings,
		/// then updates the designer's ruler state.
		/// </summary>
		private void SaveDesignerSettings()
		{
            ReportDesignerSettings instance = ReportDesignerSettings.Instance;

			instance.ShowHorizontalRuler = ShowHorizontalRuler;
			instance.ShowVerticalRuler = ShowVerticalRuler;
			// The flag becomes one of the two unit strings: true writes "Inches" and false writes
			// "Centimeters".
			instance.MeasurementUnitOfRuler = _mesurementUnitsIsInches ? _inches : _centimeters;

            // A missing descriptor or size is stored as an empty string, which the constructor
            // ignores on the next load, so that size keeps its created default.
            if (_defaultHeaderHeight != null && _defaultHeaderHeight.Size != null)
			{
                instance.DefaultHeaderHeight = _defaultHeaderHeight.Size.Original;
            }
            else
            {
                instance.DefaultHeaderHeight = string.Empty;
            }

            if (_defaultBodyHeight != null && _defaultBodyHeight.Size != null)
            {
                instance.DefaultBodyHeight = _defaultBodyHeight.Size.Original;
            }
            else
            {
                instance.DefaultBodyHeight = string.Empty;
            }

            if (_defaultFooterHeight != null && _defaultFooterHeight.Size != null)
            {
                instance.DefaultFooterHeight = _defaultFooterHeight.Size.Original;
            }
            else
            {
                instance.DefaultFooterHeight = string.Empty;
            }

            if (_defaultPageLeftMargin != null && _defaultPageLeftMargin.Size != null)
            {
                instance.DefaultPageLeftMargin = _defaultPageLeftMargin.Size.Original;
            }
            else
            {
                instance.DefaultPageLeftMargin = string.Empty;
            }

            if (_defaultPageRightMargin != null && _defaultPageRightMargin.Size != null)
            {
                instance.DefaultPageRightMargin = _defaultPageRightMargin.Size.Original;
            }
            else
            {
                instance.DefaultPageRightMargin = string.Empty;
            }

            if (_defaultPageTopMargin != null && _defaultPageTopMargin.Size != null)
            {
                instance.DefaultPageTopMargin = _defaultPageTopMargin.Size.Original;
            }
            else
            {
                instance.DefaultPageTopMargin = string.Empty;
            }

            if (_defaultPageBottomMargin != null && _defaultPageBottomMargin.Size != null)
            {
                instance.DefaultPageBottomMargin = _defaultPageBottomMargin.Size.Original;
            }
            else
            {
                instance.DefaultPageBottomMargin = string.Empty;
            }
            
            // A page size without a width or height stores 0 for that dimension.
            instance.DefaultRequiredPageSizeWidth = _defaultPageSize.Width.GetValueOrDefault(0.0f);
            instance.DefaultRequiredPageSizeHeight = _defaultPageSize.Height.GetValueOrDefault(0.0f);
            instance.DefaultPortraitOrientation = DefaultPortraitOrientation;

            instance.ConfirmReportItemDeletion = ConfirmReportItemDeletion;

			// Writes the page's current value, whether it was loaded, resynchronised or edited
			// here.
			instance.ConfirmExportCompletion = ConfirmExportCompletion;

            instance.ConfirmAzurePackagedReportingOperations = ConfirmAzurePackageOperations;

            instance.ConfirmFilePackagedReportingOperations = ConfirmFilePackageOperations;

            instance.ExpandParentInInsertion = ExpandParentInInsertion;

            instance.DefaultInsertionSizeUnits = DefaultInsertionSizeUnits;
            instance.AlternateInsertionSizeUnits = AlternateInsertionSizeUnits;

            instance.ShowCategoryImageInSelections = ShowCategoryImageInSelections;

            instance.PreferLargeInsertButtons = PreferLargeInsertButtons;
            instance.PreferLargeFormatButtons = PreferLargeFormatButtons;

            // Now update the MainViewModel based on the new settings
            DesignerMainViewModel.ShowHorizontalRuler = ShowHorizontalRuler;
            DesignerMainViewModel.ShowVerticalRuler = ShowVerticalRuler;
            DesignerMainViewModel.MeasurementUnitOfRuler = _mesurementUnitsIsInches ? _inches : _centimeters;
        }

		/// <summary>
		/// Composer counterpart of SaveDesignerSettings, writing only the fields the composer
		/// constructor loaded.
		/// </summary>
		private void SaveComposerSettings()
		{
            ReportComposerSettings instance = ReportComposerSettings.Instance;

			instance.ShowHorizontalRuler = ShowHorizontalRuler;
			instance.ShowVerticalRuler = ShowVerticalRuler;
            instance.MeasurementUnitOfRuler = _mesurementUnitsIsInches ? _inches : _centimeters;

            if (_defaultPageLeftMargin != null && _defaultPageLeftMargin.Size != null)
            {
                instance.DefaultPageLeftMargin = _defaultPageLeftMargin.Size.Original;
            }
            else
            {
                instance.DefaultPageLeftMargin = string.Empty;
            }

            if (_defaultPageRightMargin != null && _defaultPageRightMargin.Size != null)
            {
                instance.DefaultPageRightMargin = _defaultPageRightMargin.Size.Original;
            }
            else
            {
                instance.DefaultPageRightMargin = string.Empty;
            }

            if (_defaultPageTopMargin != null && _defaultPageTopMargin.Size != null)
            {
                instance.DefaultPageTopMargin = _defaultPageTopMargin.Size.Original;
            }
            else
            {
                instance.DefaultPageTopMargin = string.Empty;
            }

            if (_defaultPageBottomMargin != null && _defaultPageBottomMargin.Size != null)
            {
                instance.DefaultPageBottomMargin = _defaultPageBottomMargin.Size.Original;
            }
            else
            {
                instance.DefaultPageBottomMargin = string.Empty;
            }

            instance.DefaultRequiredPageSizeWidth = _defaultPageSize.Width.GetValueOrDefault(0.0f);
            instance.DefaultRequiredPageSizeHeight = _defaultPageSize.Height.GetValueOrDefault(0.0f);

            instance.DefaultPortraitOrientation = DefaultPortraitOrientation;

            instance.ConfirmExportCompletion = ConfirmExportCompletion;

            instance.ShowCategoryImageInSelections = ShowCategoryImageInSelections;

            // Now update the MainViewModel based on the new settings
            ComposerMainViewModel.ShowHorizontalRuler = ShowHorizontalRuler;
            ComposerMainViewModel.ShowVerticalRuler = ShowVerticalRuler;
            ComposerMainViewModel.MeasurementUnitOfRuler = _mesurementUnitsIsInches ? _inches : _centimeters;
        }		

        /// <summary>
        /// The parameter is ignored. Validation runs first, and any broken rule aborts with an
        /// error box before either defaults store is touched.
        /// </summary>
        private void SaveDefaults(object parameter)
        {
			IList<BrokenRule> brokenRules = Validation();
			if (brokenRules != null && brokenRules.Count > 0)
			{
				// Shows the collected broken rules under a localized heading read from resources.
				MessageBoxEx.ShowErrorMessages(ReportingResourceHelper.GetResourceString("SaveUserDefaults_ValidationError"), brokenRules);
                return;
			}

			if (InComposerMode)
			{
				SaveComposerDefaults();
			}
			else
			{
				SaveDesignerDefaults();
			}
        }

		/// <summary>
		/// Writes composer defaults as strings keyed by setting name, then persists them with
		/// SaveSettings, whose broken rules are shown rather than thrown.
		/// </summary>
		private void SaveComposerDefaults()
		{
            ComposerDefaultsSettings defaults = ComposerDefaultsSettings.Instance;

            // Booleans use bool.ToString, which gives "True" or "False".
            defaults.AddOrUpdateDefault("ShowHorizontalRuler", ShowHorizontalRuler.ToString());

            defaults.AddOrUpdateDefault("ShowVerticalRuler", ShowVerticalRuler.ToString());

            defaults.AddOrUpdateDefault("MeasurementUnitOfRuler", _mesurementUnitsIsInches ? _inches : _centimeters);

            AddSizeDefault(defaults, "DefaultPageLeftMargin", _defaultPageLeftMargin);

            AddSizeDefault(defaults, "DefaultPageRightMargin", _defaultPageRightMargin);

            AddSizeDefault(defaults, "DefaultPageTopMargin", _defaultPageTopMargin);

            AddSizeDefault(defaults, "DefaultPageBottomMargin", _defaultPageBottomMargin);
            
            // Numbers are formatted with the invariant culture so the decimal separator is always
            // a dot: 8.5 is written as "8.5" even where the UI culture would write "8,5".
            defaults.AddOrUpdateDefault("DefaultRequiredPageSizeWidth", _defaultPageSize.Width.GetValueOrDefault(0.0f).ToString(CultureInfo.InvariantCulture));

            defaults.AddOrUpdateDefault("DefaultRequiredPageSizeHeight", _defaultPageSize.Height.GetValueOrDefault(0.0f).ToString(CultureInfo.InvariantCulture));

            defaults.AddOrUpdateDefault("DefaultPortraitOrientation", DefaultPortraitOrientation.ToString());

            // SaveSettings reports failures as a list; a null or empty list counts as success.
            IList<BrokenRule> brokenRules = defaults.SaveSettings();
            if (brokenRules != null && brokenRules.Count > 0)
            {
                MessageBoxEx.ShowErrorMessages(ReportingResourceHelper.GetResourceString("SaveUserDefaults_SaveError"), brokenRules);
            }
		}

		/// <summary>
		/// Designer defaults hold more keys than composer ones, namely the header, body and footer
		/// heights plus ConfirmReportItemDeletion and ExpandParentInInsertion. The export, package,
		/// insertion-unit, category-image and button options are not written to defaults here.
		/// </summary>
		private void SaveDesignerDefaults()
		{
            DesignerDefaultsSettings defaults = DesignerDefaultsSettings.Instance;

            defaults.AddOrUpdateDefault("ShowHorizontalRuler", ShowHorizontalRuler.ToString());

            defaults.AddOrUpdateDefault("ShowVerticalRuler", ShowVerticalRuler.ToString());

            defaults.AddOrUpdateDefault("MeasurementUnitOfRuler", _mesurementUnitsIsInches ? _inches : _centimeters);

            AddSizeDefault(defaults, "DefaultHeaderHeight", _defaultHeaderHeight);

            AddSizeDefault(defaults, "DefaultBodyHeight", _defaultBodyHeight);

            AddSizeDefault(defaults, "DefaultFooterHeight", _defaultFooterHeight);

            AddSizeDefault(defaults, "DefaultPageLeftMargin", _defaultPageLeftMargin);

            AddSizeDefault(defaults, "DefaultPageRightMargin", _defaultPageRightMargin);

            AddSizeDefault(defaults, "DefaultPageTopMargin", _defaultPageTopMargin);

            AddSizeDefault(defaults, "DefaultPageBottomMargin", _defaultPageBottomMargin);

            defaults.AddOrUpdateDefault("DefaultRequiredPageSizeWidth", _defaultPageSize.Width.GetValueOrDefault(0.0f).ToString(CultureInfo.InvariantCulture));

            defaults.AddOrUpdateDefault("DefaultRequiredPageSizeHeight", _defaultPageSize.Height.GetValueOrDefault(0.0f).ToString(CultureInfo.InvariantCulture));

            defaults.AddOrUpdateDefault("DefaultPortraitOrientation", DefaultPortraitOrientation.ToString());

            defaults.AddOrUpdateDefault("ConfirmReportItemDeletion", ConfirmReportItemDeletion.ToString());

            defaults.AddOrUpdateDefault("ExpandParentInInsertion", ExpandParentInInsertion.ToString());

            IList<BrokenRule> brokenRules = defaults.SaveSettings();
            if (brokenRules != null && brokenRules.Count > 0)
            {
                MessageBoxEx.ShowErrorMessages(ReportingResourceHelper.GetResourceString("SaveUserDefaults_SaveError"), brokenRules);
            }
		}

        /// <summary>
        /// Unlike the Save methods, which store an empty string, a missing descriptor or size
        /// removes the key from the defaults store through ClearDefault.
        /// </summary>
        private static void AddSizeDefault(BaseDefaultsSettings defaults, string propertyName, SizeDescriptor sizeDescriptor)
        {
            if (sizeDescriptor != null && sizeDescriptor.Size != null)
            {
                defaults.AddOrUpdateDefault(propertyName, sizeDescriptor.Size.Original);
            }
            else
            {
                defaults.ClearDefault(propertyName);
            }
        }

        #endregion Methods

        #region Inner Classes (1) 

        /// <summary>
        /// Pairs a DesignRSize with the message of its last failed update, which Validation reads.
        /// </summary>
        internal class SizeDescriptor
        {
            private DesignRSize _size;

            internal DesignRSize Size
            {
                get
                {
                    return _size;
                }
            }

            private string _errorMessage;

            internal string ErrorMessage
            {
                get
                {
                    return _errorMessage;
                }
            }

            /// <summary>
            /// Stores the size as given; the error message starts out null, which Validation treats
            /// as no error.
            /// </summary>
            internal SizeDescriptor(DesignRSize size)
            {
                _size = size;
            }

            /// <summary>
            /// A null size makes this a no-op and leaves any previous error message in place.
            /// </summary>
            internal void UpdateSize(string newValue)
            {
                if (_size != null)
                {
                    try
                    {
                        _size.DisplayOriginal = newValue;
                        // Success clears the error, so a corrected entry drops out of Validation.
                        _errorMessage = string.Empty;
                    }
                    catch (ArgumentException argEx)
                    {
                        // The message is recorded first and the exception is then rethrown, so the
                        // caller still sees it and the calling property setter skips its change
                        // notification.
                        _errorMessage = argEx.Message;

                        throw;
                    }
                }
            }
        }

        #endregion Inner Classes
    }
}
