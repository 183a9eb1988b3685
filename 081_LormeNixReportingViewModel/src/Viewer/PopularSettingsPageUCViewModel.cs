/*
 * Edits a set of report viewer preferences. The constructor copies them from ReportViewerSettings,
 * bindings change them through the properties, and Save writes them back, so nothing is stored
 * until Save runs. SystemSettings can force two options on: the shown value is the user setting OR
 * the system setting, and while the system forces an option, Save leaves the stored user value
 * alone. Save also passes the submit-and-close choice to the owning viewer model.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Helper;
using System.Windows.Media;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class PopularSettingsPageUCViewModel : BaseViewModel
    {
        /// <summary>
        /// Owning viewer model; Save sets its ClosePreviewAfterSubmit.
        /// </summary>
        private ViewerMainViewModel _viewerMainViewModel;
        private PageMode _initialPageMode;
        private bool _allowMultipleSchemeSelection;
        private bool _resetPageModeForEachSelection;
        private bool _repromptCommandInputValueForEachProcessTime;
        private bool _turnOffHardwareGraphicsAcceleration;
        /// <summary>
        /// System-wide value, read once in the constructor; when true, the user option is shown as
        /// on and is not saved.
        /// </summary>
        private bool _systemTurnOffHardwareGraphicsAcceleration;
        private bool _doNotReusePreviewArtefacts;
        /// <summary>
        /// System-wide value, read once in the constructor and handled like the hardware
        /// acceleration flag.
        /// </summary>
        private bool _systemDoNotReusePreviewArtefacts;
        private bool _showCategoryImageInSelections;
        private FontFamily _textFilePreviewFont;
        private double _textFilePreviewFontSize;
        private bool _useManagementModelessProcessOutputMode;
        private bool _confirmManagementPreviewSwap;
        private bool _enableSubmitAndClose;

        public ViewerMainViewModel ViewerMainViewModel
        {
            get { return _viewerMainViewModel; }
        }

        /// <summary>
        /// Like the other setters here, it raises a notification only when the value actually
        /// changes.
        /// </summary>
        public bool AllowMultipleSchemeSelection
        {
            get { return _allowMultipleSchemeSelection; }
            set
            {
                if (_allowMultipleSchemeSelection != value)
                {
                    _allowMultipleSchemeSelection = value;
                    OnPropertyChanged("AllowMultipleSchemeSelection");
                }
            }
        }

        public PageMode InitialPageMode
        {
            get { return _initialPageMode; }
            set
            {
                if (_initialPageMode != value)
                {
                    _initialPageMode = value;
                    OnPropertyChanged("InitialPageMode");
                }
            }
        }

        public bool ResetPageModeForEachSelection
        {
            get { return _resetPageModeForEachSelection; }
            set
            {
                if (_resetPageModeForEachSelection != value)
                {
                    _resetPageModeForEachSelection = value;
                    OnPropertyChanged("ResetPageModeForEachSelection");
                }
            }
        }

        /// <summary>
        /// Null is ignored, so after construction the font always has a value and Save can read its
        /// Source.
        /// </summary>
        public FontFamily TextFilePreviewFont
        {
            get { return _textFilePreviewFont; }
            set
            {
                if (_textFilePreviewFont != value && value != null)
                {
                    _textFilePreviewFont = value;
                    OnPropertyChanged("TextFilePreviewFont");
                }
            }
        }

        /// <summary>
        /// Any double is accepted without a range check.
        /// </summary>
        public double TextFilePreviewFontSize
        {
            get { return _textFilePreviewFontSize; }
            set
            {
                if (_textFilePreviewFontSize != value)
                {
                    _textFilePreviewFontSize = value;
                    OnPropertyChanged("TextFilePreviewFontSize");
                }
            }
        }

        public bool RepromptCommandInputValueForEachProcessTime
        {
            get { return _repromptCommandInputValueForEachProcessTime; }
            set
            {
                if (_repromptCommandInputValueForEachProcessTime != value)
                {
                    _repromptCommandInputValueForEachProcessTime = value;
                    OnPropertyChanged("RepromptCommandInputValueForEachProcessTime");
                }
            }
        }

        public bool TurnOffHardwareGraphicsAcceleration
        {
            get { return _turnOffHardwareGraphicsAcceleration; }
            set
            {
                if (_turnOffHardwareGraphicsAcceleration != value)
                {
                    _turnOffHardwareGraphicsAcceleration = value;
                    OnPropertyChanged("TurnOffHardwareGraphicsAcceleration");
                }
            }
        }

        /// <summary>
        /// Read-only; reflects the system setting captured in the constructor.
        /// </summary>
        public bool SystemTurnOffHardwareGraphicsAcceleration
        {
            get { return _systemTurnOffHardwareGraphicsAcceleration; }
        }

        public bool DoNotReusePreviewArtefacts
        {
            get { return _doNotReusePreviewArtefacts; }
            set
            {
                if (_doNotReusePreviewArtefacts != value)
                {
                    _doNotReusePreviewArtefacts = value;
                    OnPropertyChanged("DoNotReusePreviewArtefacts");
                }
            }
        }

        /// <summary>
        /// Read-only; reflects the system setting captured in the constructor.
        /// </summary>
        public bool SystemDoNotReusePreviewArtefacts
        {
            get { return _systemDoNotReusePreviewArtefacts; }
        }

        public bool ShowCategoryImageInSelections
        {
            get { return _showCategoryImageInSelections; }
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
        /// Uses UpdateProperty instead of the explicit compare-and-notify pattern of the earlier
        /// setters.
        /// </summary>
        public bool UseManagementModelessProcessOutputMode
        {
            get { return _useManagementModelessProcessOutputMode; }
            set { this.UpdateProperty(nameof(UseManagementModelessProcessOutputMode), ref _useManagementModelessProcessOutputMode, value); }
        }

        public bool ConfirmManagementPreviewSwap
        {
            get { return _confirmManagementPreviewSwap; }
            set { this.UpdateProperty(nameof(ConfirmManagementPreviewSwap), ref _confirmManagementPreviewSwap, value); }
        }

        public bool EnableSubmitAndClose
        {
            get { return _enableSubmitAndClose; }
            set { this.UpdateProperty(nameof(EnableSubmitAndClose), ref _enableSubmitAndClose, value); }
        }

        /// <summary>
        /// Values are assigned through the setters, so each one that differs from the field's
        /// default raises a change notification.
        /// </summary>
        public PopularSettingsPageUCViewModel(ViewerMainViewModel viewerMainViewModel)
        {
            _viewerMainViewModel = viewerMainViewModel;

            InitialPageMode = ReportViewerSettings.Instance.InitialPageMode;
            AllowMultipleSchemeSelection = ReportViewerSettings.Instance.AllowMultipleSchemeSelection;
            ResetPageModeForEachSelection = ReportViewerSettings.Instance.ResetPageModeForEachSelection;
            RepromptCommandInputValueForEachProcessTime = ReportViewerSettings.Instance.RepromptCommandInputValueForEachProcessTime;
            // The system flag is stored before the user property is set, because the OR on the
            // next line reads it through its getter. Example: with user false and system true, the
            // page shows true.
            _systemTurnOffHardwareGraphicsAcceleration = SystemSettings.Instance.TurnOffHardwareGraphicsAcceleration;
            TurnOffHardwareGraphicsAcceleration = ReportViewerSettings.Instance.TurnOffHardwareGraphicsAcceleration || SystemTurnOffHardwareGraphicsAcceleration;
            _systemDoNotReusePreviewArtefacts = SystemSettings.Instance.DoNotReusePreviewArtefacts;
            DoNotReusePreviewArtefacts = ReportViewerSettings.Instance.DoNotReusePreviewArtefacts || SystemDoNotReusePreviewArtefacts;
            ShowCategoryImageInSelections = ReportViewerSettings.Instance.ShowCategoryImageInSelections;
            // The stored font name becomes a FontFamily; Save writes back its Source.
            TextFilePreviewFont = new FontFamily(ReportViewerSettings.Instance.TextFilePreviewFontName);
            TextFilePreviewFontSize = ReportViewerSettings.Instance.TextFilePreviewFontSize;
            UseManagementModelessProcessOutputMode = ReportViewerSettings.Instance.UseManagementModelessProcessOutputMode;
            ConfirmManagementPreviewSwap = ReportViewerSettings.Instance.ConfirmManagementPreviewSwap;
            EnableSubmitAndClose = ReportViewerSettings.Instance.EnableSubmitAndClose;
        }

        /// <summary>
        /// Nothing to undo: edits live only in this object until Save copies them to the settings.
        /// </summary>
        public void Cancel()
        {
        }

        public void Save()
        {
            ReportViewerSettings.Instance.InitialPageMode = InitialPageMode;
            ReportViewerSettings.Instance.AllowMultipleSchemeSelection = AllowMultipleSchemeSelection;
            ReportViewerSettings.Instance.ResetPageModeForEachSelection = ResetPageModeForEachSelection;
            ReportViewerSettings.Instance.RepromptCommandInputValueForEachProcessTime = RepromptCommandInputValueForEachProcessTime;
            // Skipped while the system forces the option, so a false user value is not overwritten
            // by the forced true. With user false and system true, the page shows true and the
            // stored user value stays false.
            if (!SystemTurnOffHardwareGraphicsAcceleration)
            {
                ReportViewerSettings.Instance.TurnOffHardwareGraphicsAcceleration = TurnOffHardwareGraphicsAcceleration;
            }
            // Same rule as above for the system-forced preview artefacts option.
            if (!SystemDoNotReusePreviewArtefacts)
            {
                ReportViewerSettings.Instance.DoNotReusePreviewArtefacts = DoNotReusePreviewArtefacts;
            }
            ReportViewerSettings.Instance.ShowCategoryImageInSelections = ShowCategoryImageInSelections;
            ReportViewerSettings.Instance.TextFilePreviewFontName = TextFilePreviewFont.Source;
            ReportViewerSettings.Instance.TextFilePreviewFontSize = TextFilePreviewFontSize;
            ReportViewerSettings.Instance.UseManagementModelessProcessOutputMode = UseManagementModelessProcessOutputMode;
            ReportViewerSettings.Instance.ConfirmManagementPreviewSwap = ConfirmManagementPreviewSwap;
            ReportViewerSettings.Instance.EnableSubmitAndClose = EnableSubmitAndClose;
            // Besides storing the setting, passes the choice to the running viewer so it takes
            // effect right away.
            this.ViewerMainViewModel.ClosePreviewAfterSubmit = this.EnableSubmitAndClose;
        }
    }
}
