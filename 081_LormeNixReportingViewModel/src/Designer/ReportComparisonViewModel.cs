using ActiproSoftware.Windows.Controls.Ribbon.Input;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.ComparisonEngine;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.ViewModel.Viewer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// The model of a window for displaying the results of comparing two reports.
    /// </summary>
    public class ReportComparisonViewModel : BaseMainViewModel
    {
        #region Constants

        private const string _helpTopic = "Designer\\MainWindow\\RibbonTabs\\File\\Dialogs\\Comparison\\ReportComparisonWindow.htm";

        /// <summary>
        /// The default width of the find panel.
        /// </summary>
        private const double _defaultFindPanelWidth = 200.0;

        /// <summary>
        /// The minimum width of the find panel.
        /// </summary>
        private const double _minimumFindPanelWidth = 120.0;

        #endregion

        #region Fields

        /// <summary>
        /// The Report Comparison window.
        /// </summary>
        private readonly ReportComparisonWindow _reportComparisonWindow;

        /// <summary>
        /// The Report Comparison backstage model.
        /// </summary>
        private readonly ReportComparisonBackstageViewModel _reportComparisonBackstageViewModel;

        /// <summary>
        /// The Report Comparison find control model.
        /// </summary>
        private readonly ReportComparisonFindViewModel _reportComparisonFindViewModel;

        /// <summary>
        /// The open document designer main model.
        /// </summary>
        private DesignerMainViewModel _designerMainViewModel;

        /// <summary>
        /// The open report.
        /// </summary>
        private DesignReport _openReport;

        /// <summary>
        /// The name of the report in the designer.
        /// </summary>
        private string _openDocumentName;

        /// <summary>
        /// The ID of the undo action in the open report when its designer window was last active since the comparison process was started.
        /// </summary>
        private Guid _savedUndoRedoState;

        /// <summary>
        /// The tool tip for the merge buttons.
        /// </summary>
        private string _mergeUnavailableToolTip;

        /// <summary>
        /// If <c>true</c> then the destination of a selected merge is made current.
        /// </summary>
        private bool _autoAdvanceEnabled;

        /// <summary>
        /// The refreshed copy of the open report.
        /// </summary>
        private DesignReport _rightReport;

        /// <summary>
        /// The report to be compared.
        /// </summary>
        private DesignReport _leftReport;

        /// <summary>
        /// The comparison result.
        /// </summary>
        private ComparisonResult _comparisonResult;

        /// <summary>
        /// The summary of the differences.
        /// </summary>
        private string _differencesText;

        /// <summary>
        /// The message to display when displaying progress.
        /// </summary>
        private string _progressText;

        /// <summary>
        /// If <c>true</c> then ids and element positions are included in property descriptors, otherwise less information are.
        /// </summary>
        private bool _useFullPropertyNames;

        /// <summary>
        /// If <c>true</c> then a comparison is running.
        /// </summary>
        private bool _isComparisonRunning;

        /// <summary>
        /// The percentage complete from zero to one.
        /// </summary>
        private double _percentageComplete;

        /// <summary>
        /// The source of cancellation tokens for cancelling a comparison.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// <c>true</c> if cancellation has been applied, otherwise <c>false</c>.
        /// </summary>
        private bool _isCancellationPending;

        /// <summary>
        /// The object for sending progress reports.
        /// </summary>
        private ComparisonProgressReporter _progressReporter;

        /// <summary>
        /// <c>true</c> if the current comparison running has been told to ignore its progress reporting, otherwise <c>false</c>.
        /// </summary>
        private bool _sentPeekRequest;

        /// <summary>
        /// If <c>true</c> then the current comparison in progress is suitable for peeking at its current value.
        /// </summary>
        /// <remarks>
        /// The first progress report communicates the end of the first iteration so it is expected that the value of the property will be <c>true</c> at this point.
        /// Otherwise, it is <c>true</c> only after the cost of the current working value has changed.
        /// </remarks>
        private bool _isPeekAvailable;

        /// <summary>
        /// If <c>true</c> then rich text output is displayed, otherwise tree output is displayed.
        /// </summary>
        private bool _displayRichText;

        /// <summary>
        /// If <c>true</c> then the search UI is shown.
        /// </summary>
        private bool _findModeEnabled;

        /// <summary>
        /// The width of the find panel.
        /// </summary>
        private double _findPanelWidth;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new report comparison model and kicks off a background thread to do the comparison.
        /// </summary>
        /// <param name="window">
        /// The window in which to display the output.
        /// </param>
        /// <param name="designerMainViewModel">
        /// The designer main model.
        /// </param>
        /// <param name="referenceReport">
        /// The design report to be compared.
        /// </param>
        public ReportComparisonViewModel(ReportComparisonWindow window, DesignerMainViewModel designerMainViewModel, DesignReport referenceReport) : base(window.Ribbon)
        {
            // Initialise ribbon.
            _reportComparisonWindow = window;
            // Closing is used rather than Closed so the cleanup also runs when the window is
            // closed with a running comparison.
            _reportComparisonWindow.Closing += OnWindowClosed;
            _reportComparisonWindow.CommandBindings.Add(new CommandBinding(RibbonCommands.CustomizeQuickAccessToolBar, CustomizeQuickAccessToolBar));

            // Initialise backstage.
            _reportComparisonBackstageViewModel = new ReportComparisonBackstageViewModel(this);

            // Initialise settings.
            _useFullPropertyNames = ReportDesignerSettings.Instance.ComparisonUseFullPropertyNames;
            _autoAdvanceEnabled = ReportDesignerSettings.Instance.ComparisonAutoAdvanceEnabled;

            // Initialise find panel
            _reportComparisonFindViewModel = new ReportComparisonFindViewModel(this);
            _findModeEnabled = false;
            _findPanelWidth = ReportDesignerSettings.Instance.ComparisonFindPanelWidth;

            // Capture design context.
            _designerMainViewModel = designerMainViewModel;
            _openReport = designerMainViewModel.DesignReport;
            // The undo stack is watched so IsComparisonFresh updates while the designer is edited.
            _openReport.UndoRedo.PropertyChanged += OnOpenReportChanged;
            _openDocumentName = _openReport.Name;

            // Copy the open report as the right-hand report to be compared.
            TryRefreshReport(_openReport, false, out _rightReport);

            // Capture left-hand report to be compared.
            _leftReport = referenceReport;

            // Initialise commands.
            HelpCommand = new DelegateCommand(ShowHelp);
            OpenCommand = new DelegateCommand(OpenReport, CanExecuteCommand);
            RefreshCommand = new DelegateCommand(RefreshComparison, CanExecuteCommand);
            TreeViewCommand = new DelegateCommand(ShowTreeView, CanShowTreeView);
            RichTextViewCommand = new DelegateCommand(ShowRichTextView, CanShowRichTextView);
            NextDifferenceCommand = new DelegateCommand(SelectNextDifference, CanSelectNextDifference);
            PreviousDifferenceCommand = new DelegateCommand(SelectPreviousDifference, CanSelectPreviousDifference);
            NextMergeCandidateCommand = new DelegateCommand(SelectNextMergeCandidate, CanSelectNextMergeCandidate);
            PreviousMergeCandidateCommand = new DelegateCommand(SelectPreviousMergeCandidate, CanSelectPreviousMergeCandidate);
            MergeDifferenceCommand = new DelegateCommand(MergeDifference, CanMergeDifference);
            MergeSelectedDifferenceCommand = new DelegateCommand(MergeDifference, CanMergeSelectedDifference);
            DeleteSelectedDifferenceCommand = new DelegateCommand(MergeDifference, CanDeleteSelectedDifference);
            ToggleAutoAdvanceCommand = new DelegateCommand(ToggleAutoAdvance, CanToggleAutoAdvance);
            ToggleFindModeCommand = new DelegateCommand(ToggleFindMode, CanExecuteFind);
            CancelCommand = new DelegateCommand(CancelComparison, CanCancelComparison);
            PeekCommand = new DelegateCommand(PeekAtResults, CanPeekAtResults);
            CloseBackstageViewCommand = new DelegateCommand(OnCloseBackstageView);
            CloseCommand = new DelegateCommand(CloseWindow);

            // The comparison starts immediately, so the constructor must run on the UI thread
            // because its continuations use the current synchronization context.
            StartComparison();
        }

        #endregion

        #region Properties

        public ReportComparisonBackstageViewModel ReportComparisonBackstageViewModel
        {
            get
            {
                return _reportComparisonBackstageViewModel;
            }
        }

        public ReportComparisonFindViewModel ReportComparisonFindViewModel
        {
            get
            {
                return _reportComparisonFindViewModel;
            }
        }

        /// <summary>
        /// Returns the report in the designer role.
        /// </summary>
        public DesignReport CurrentReport
        {
            get
            {
                return _openReport;
            }
        }

        /// <summary>
        /// Returns the name of the report in the designer role.
        /// </summary>
        public string OpenDocumentName
        {
            get
            {
                return _openDocumentName;
            }

            set
            {
                UpdateProperty(nameof(OpenDocumentName), ref _openDocumentName, value);
            }
        }

        /// <summary>
        /// Returns the name of the report displayed in the right-hand comparison panel.
        /// </summary>
        public string RightDocumentName
        {
            get
            {
                return Format("ReportComparisonViewModel_RightReportNameFormat", _rightReport.Name);
            }
        }

        /// <summary>
        /// Returns the name of the report displayed in the left-hand comparison panel.
        /// </summary>
        public string LeftDocumentName
        {
            get
            {
                return Format("ReportComparisonViewModel_LeftReportNameFormat", _leftReport.Name);
            }
        }

        /// <summary>
        /// Returns the name and differences of the report displayed in the left-hand comparison panel.
        /// </summary>
        public string LeftDocumentTitle
        {
            get
            {
                if (String.IsNullOrEmpty(_differencesText))
                {
                    return LeftDocumentName;
                }

                return Format("ReportComparisonViewModel_LeftReportTitleFormat", _leftReport.Name, DifferencesText);
            }
        }

        /// <summary>
        /// Returns the result of the comparison.
        /// </summary>
        public ComparisonResult Result
        {
            get
            {
                return _comparisonResult;
            }

            private set
            {
                if (_comparisonResult != value)
                {
                    if (_comparisonResult != null)
                    {
                        _comparisonResult.PropertyChanged -= OnResultPropertyChanged;
                    }

                    _comparisonResult = value;

                    if (_comparisonResult != null)
                    {
                        _comparisonResult.PropertyChanged += OnResultPropertyChanged;

                        // Flow documents are built only when rich text is shown; ShowRichTextView
                        // builds them when the view is switched later.
                        if (DisplayRichText)
                        {
                            _comparisonResult.InitialiseFlowDocuments();
                        }
                    }

                    RefreshDifferencesText();

                    OnPropertyChanged(nameof(Result));
                    OnPropertyChanged(nameof(ShowMergeButtons));
                    OnPropertyChanged(nameof(ShowMergeDifferenceButton));
                }
            }
        }

        /// <summary>
        /// Returns <c>true</c> if buttons for finding merge candidates and performing merges are to be display, otherwise <c>false</c>.
        /// </summary>
        public bool ShowMergeButtons
        {
            get
            {
                // Merge buttons belong to the tree view only and need a finished result; a peeked
                // result during a run never shows them.
                return Result != null && !IsComparisonRunning && Result.HasMergeCandidates && !DisplayRichText;
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the current comparison was performed with a designer that has not made any changes since the comparison start, otherwise <c>false</c>.
        /// </summary>
        public bool IsComparisonFresh
        {
            get
            {
                // The result is fresh when the next undo action is the same one recorded at the
                // start of the run or after the last merge. Any undo, redo or new edit changes it.
                return _savedUndoRedoState == GetUndoRedoState();
            }
        }

        public string MergeUnavailableToolTip
        {
            get
            {
                if (_mergeUnavailableToolTip == null)
                {
                    _mergeUnavailableToolTip = ReportingResourceHelper.GetResourceString("ReportComparisonViewModel_MergeUnavailableToolTip");
                }

                return _mergeUnavailableToolTip;
            }
        }

        public bool ShowMergeDifferenceButton
        {
            get
            {
                // The merge button is hidden only when merge buttons show and the selected
                // difference is a create action, which is offered through the delete command.
                return (ShowMergeButtons == false || Result.LeftSelectedDescriptor == null || Result.LeftSelectedDescriptor.MergeAction != MergeAction.Insert);
            }
        }

        /// <summary>
        /// Returns the text to summarise the differences found during the comparison.
        /// </summary>
        public string DifferencesText
        {
            get
            {
                if (Result != null)
                {
                    // While running, a peeked result is marked as provisional by the peek format.
                    return IsComparisonRunning ? Format("ReportComparisonViewModel_PeekDifferencesTextFormat", Result.DifferencesText) : Result.DifferencesText;
                }

                return _differencesText;
            }
        }

        /// <summary>
        /// Returns the tool tip text to summarise the differences found during the comparison and how long it took.
        /// </summary>
        public string FullDifferencesText
        {
            get
            {
                if (Result != null)
                {
                    if (IsComparisonRunning)
                    {
                        return Format("ReportComparisonViewModel_PeekFullDifferencesTextFormat", Result.DifferencesText);
                    }

                    // Minutes are truncated and the remainder kept to the millisecond; for example
                    // 125.4 seconds gives 2 minutes and 5.4 seconds.
                    TimeSpan duration = Result.ComparisonDuration;
                    double minutes = Math.Truncate(duration.TotalMinutes);
                    double seconds = duration.Seconds + (duration.Milliseconds / 1000.0);

                    // A result can be incomplete only after a cancelled run that had a peeked
                    // result.
                    if (Result.IsComplete == false && Result.HasDifferences)
                    {
                        return Format("ReportComparisonViewModel_IncompleteFullDifferencesTextFormat", Result.DifferencesText, minutes, seconds);
                    }

                    if (Result.HasDifferences)
                    {
                        return Format("ReportComparisonViewModel_CompleteFullDifferencesTextFormat", Result.DifferencesText, minutes, seconds);
                    }

                    return Format("ReportComparisonViewModel_FullNoDifferencesTextFormat", minutes, seconds);
                }

                return DifferencesText;
            }
        }

        /// <summary>
        /// Returns the progress message.
        /// </summary>
        public string ProgressText
        {
            get
            {
                return _progressText;
            }

            private set
            {
                UpdateProperty(nameof(ProgressText), ref _progressText, value);
            }
        }

        /// <summary>
        /// Returns <c>true</c> if full property names are displayed, otherwise <c>false</c>.
        /// </summary>
        public bool UseFullPropertyNames
        {
            get
            {
                return _useFullPropertyNames;
            }

            private set
            {
                UpdateProperty(nameof(UseFullPropertyNames), ref _useFullPropertyNames, value);
            }
        }

        /// <summary>
        /// Returns <c>true</c> if a rich text differences are displayed, otherwise <c>false</c>.
        /// </summary>
        public bool DisplayRichText
        {
            get
            {
                return _displayRichText;
            }

            private set
            {
                if (UpdateProperty(nameof(DisplayRichText), ref _displayRichText, value))
                {
                    OnPropertyChanged(nameof(ShowMergeButtons));
                }
            }
        }

        /// <summary>
        /// Returns <c>true</c> if a comparison is running, otherwise <c>false</c>.
        /// </summary>
        public bool IsComparisonRunning
        {
            get
            {
                return _isComparisonRunning;
            }

            private set
            {
                if (UpdateProperty(nameof(IsComparisonRunning), ref _isComparisonRunning, value))
                {
                    OnNonEntityPropertyChanged(nameof(IsCancelAvailable));
                    OnPropertyChanged(nameof(ShowMergeButtons));

                    RefreshDifferencesText();
                }
            }
        }

        /// <summary>
        /// Returns the percentage from zero to one.
        /// </summary>
        public double PercentageComplete
        {
            get
            {
                return _percentageComplete;
            }

            private set
            {
                UpdateProperty(nameof(PercentageComplete), ref _percentageComplete, value);
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the current comparison has a cancellation token source, otherwise <c>false</c>.
        /// </summary>
        public bool IsCancelAvailable
        {
            get
            {
                return _isComparisonRunning && !_isCancellationPending && _cancellationTokenSource != null;
            }
        }

        /// <summary>
        /// Returns <c>true</c> if cancellation has been requested, otherwise <c>false</c>.
        /// </summary>
        public bool IsCancellationPending
        {
            get
            {
                return _isCancellationPending;
            }

            private set
            {
                if (UpdateProperty(nameof(IsCancellationPending), ref _isCancellationPending, value))
                {
                    OnNonEntityPropertyChanged(nameof(IsCancelAvailable));
                }
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the current result can be updated, otherwise <c>false</c>.
        /// </summary>
        public bool IsPeekAvailable
        {
            get
            {
                // While a peek request is outstanding the command stays disabled even if a better
                // cost arrives, so only one request is in flight at a time.
                return _sentPeekRequest == false && _isPeekAvailable;
            }

            private set
            {
                if (UpdateNonEntityProperty<bool>(nameof(IsPeekAvailable), ref _isPeekAvailable, value))
                {
                    // Peek availability changes on progress callbacks rather than on user input,
                    // so WPF is asked to requery CanExecute for the peek button.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        /// <summary>
        /// Returns <c>true</c> if a peek result has been sent, otherwise <c>false</c>.
        /// </summary>
        public bool SentPeekRequest
        {
            get
            {
                return _sentPeekRequest;
            }

            private set
            {
                UpdateNonEntityProperty(nameof(SentPeekRequest), ref _sentPeekRequest, value);
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the find UI is enabled, otherwise <c>false</c>.
        /// </summary>
        public bool FindModeEnabled
        {
            get
            {
                return _findModeEnabled;
            }

            set
            {
                if (UpdateNonEntityProperty(nameof(FindModeEnabled), ref _findModeEnabled, value))
                {
                    // The argument is true when the panel is closing, so the search state is saved
                    // on close and restored on open.
                    _reportComparisonFindViewModel.SaveOrRestoreSearch(!_findModeEnabled);

                    OnNonEntityPropertyChanged(nameof(FindPanelWidth));
                }
            }
        }

        /// <summary>
        /// Returns the width of the find panel.
        /// </summary>
        public GridLength FindPanelWidth
        {
            get
            {
                // A disabled panel collapses to zero width while the saved width is kept for when
                // it is shown again.
                if (FindModeEnabled == false)
                {
                    return new GridLength(0.0, GridUnitType.Pixel);
                }

                return new GridLength(_findPanelWidth, GridUnitType.Pixel);
            }

            set
            {
                if (FindModeEnabled)
                {
                    // A non-pixel width such as Auto falls back to the default of 200, and
                    // anything below 120 is raised to 120 before it is saved.
                    _findPanelWidth = value.IsAbsolute ? value.Value : _defaultFindPanelWidth;
                    _findPanelWidth = Math.Max(_findPanelWidth, _minimumFindPanelWidth);
                    ReportDesignerSettings.Instance.ComparisonFindPanelWidth = _findPanelWidth;
                }
            }
        }

        private CancellationTokenSource CancellationTokenSource
        {
            get
            {
                return _cancellationTokenSource;
            }

            set
            {
                if (_cancellationTokenSource != value)
                {
                    _cancellationTokenSource?.Dispose();
                    _cancellationTokenSource = value;

                    OnNonEntityPropertyChanged(nameof(IsCancelAvailable));
                }
            }
        }

        private ComparisonProgressReporter ProgressReporter
        {
            get
            {
                return _progressReporter;
            }

            set
            {
                _progressReporter = value;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Returns the command for displaying help.
        /// </summary>
        public ICommand HelpCommand { get; private set; }

        /// <summary>
        /// Returns the command for opening and comparing a report with the one in the designer role.
        /// </summary>
        public ICommand OpenCommand { get; private set; }

        /// <summary>
        /// Returns the command for refreshing the comparison.
        /// </summary>
        public ICommand RefreshCommand { get; private set; }

        /// <summary>
        /// Returns the command showing a tree view of the differences.
        /// </summary>
        public ICommand TreeViewCommand { get; private set; }

        /// <summary>
        /// Returns the command showing a rich-text comparison display.
        /// </summary>
        public ICommand RichTextViewCommand { get; private set; }

        /// <summary>
        /// Returns the command for selecting and scrolling to the next difference in the differences tree.
        /// </summary>
        public ICommand NextDifferenceCommand { get; private set; }

        /// <summary>
        /// Returns the command for selecting and scrolling to the previous difference in the differences tree.
        /// </summary>
        public ICommand PreviousDifferenceCommand { get; private set; }

        /// <summary>
        /// Returns the command for selecting and scrolling to the next merge candidate in the differences tree.
        /// </summary>
        public ICommand NextMergeCandidateCommand { get; private set; }

        /// <summary>
        /// Returns the command for selecting and scrolling to the previous merge candidate in the differences tree.
        /// </summary>
        public ICommand PreviousMergeCandidateCommand { get; private set; }

        /// <summary>
        /// Returns the command for merging a difference.
        /// </summary>
        public ICommand MergeDifferenceCommand { get; private set; }

        /// <summary>
        /// Returns the command for merging the selected difference from the right-hand to the left-hand report.
        /// </summary>
        public ICommand MergeSelectedDifferenceCommand { get; private set; }

        /// <summary>
        /// Returns the command for deleting the selected difference from the right-hand report.
        /// </summary>
        public ICommand DeleteSelectedDifferenceCommand { get; private set; }

        /// <summary>
        /// Returns the command which toggles whether or not the destination of a selected merge is made current.
        /// </summary>
        public ICommand ToggleAutoAdvanceCommand { get; private set; }

        /// <summary>
        /// Returns the command which toggles the visibility of the find UI.
        /// </summary>
        public ICommand ToggleFindModeCommand { get; private set; }

        /// <summary>
        /// Returns the command that cancels a comparison in progress.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Returns the command that displays an updated result whereby it is possible to cancel when it is suitable.
        /// </summary>
        public ICommand PeekCommand { get; private set; }

        /// <summary>
        /// Returns the command for closing a window's backstage UI.
        /// </summary>
        public ICommand CloseBackstageViewCommand { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Close this model and notify all listeners of the close.
        /// </summary>
        /// <remarks>
        /// The close result has no meaning for this window.
        /// </remarks>
        public override void Close(bool closeResult)
        {
            // The base close notifies listeners before the window closes, which then runs
            // OnWindowClosed through the Closing event.
            base.Close(closeResult);
            _reportComparisonWindow.Close();
        }

        /// <summary>
        /// Updates this model with new application settings.
        /// </summary>
        public void ApplySettings()
        {
            UseFullPropertyNames = ReportDesignerSettings.Instance.ComparisonUseFullPropertyNames;
            // The result redraws its descriptors using the new settings.
            Result?.UpdateSettings();
        }

        /// <summary>
        /// Scrolls the given descriptor into view.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor to be scrolled into view.
        /// </param>
        public void ScrollIntoView(ComparisonDescriptor descriptor)
        {
            if (Result != null)
            {
                // A descriptor is scrolled to only if it is the one held at its index in the
                // current result, so a descriptor from a replaced result is ignored.
                ComparisonDescriptor leftDescriptor = Result.LeftDescriptor.GetByIndex(descriptor.Index);
                ComparisonDescriptor rightDescriptor = Result.RightDescriptor.GetByIndex(descriptor.Index);

                if (descriptor == leftDescriptor || descriptor == rightDescriptor)
                {
                    ExpandTreeToDescriptor(descriptor);
                    _reportComparisonWindow.ScrollIntoView(Result.CalculateScrollIndex(descriptor));
                }
            }
        }

        /// <summary>
        /// Opens and translates a report from the database.
        /// </summary>
        /// <param name="openBlock">
        /// <c>true</c> if blocks are offered for opening, otherwise <c>false</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if a report was successfully loaded from the database, otherwise <c>false</c>.
        /// </returns>
        public static bool TryOpenReport(bool openBlock, out DesignReport designReport)
        {
            designReport = null;

            // The open dialog offers only the same kind of item as the open document, so a block
            // is compared with blocks and a report with reports.
            PersistFor persistFor = openBlock ? PersistFor.CompareBlock : PersistFor.CompareReport;
            OpenDesignReportingItemWindow window = new OpenDesignReportingItemWindow(persistFor);
            OpenDesignReportingItemViewModel viewModel = new OpenDesignReportingItemViewModel(true, persistFor);
            window.DataContext = viewModel;

            // The checks short-circuit, so a cancelled dialog or an empty selection never reaches
            // translation and leaves the output null.
            return window.ShowDialog() == true && viewModel.SelectedReportingItem != null && viewModel.SelectedReportingItem.Item != null && TryCreateDesignReport(viewModel.SelectedReportingItem.Item, true, null, out designReport);
        }

        /// <summary>
        /// Opens and translates a report from the database using the Ids and descriptions found in the given report.
        /// </summary>
        /// <param name="designReport">
        ///     The design report with the Ids and descriptions to be refreshed..
        /// </param>
        /// <param name="loadedReport">
        /// An output parameter to which to set the refreshed report if successful, otherwise <c>null</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if a report was successfully loaded from the database, otherwise <c>false</c>.
        /// </returns>
        public static bool TryLoadReport(DesignReport designReport, out DesignReport loadedReport)
        {
            // The saved copy is always fetched here, and the given report is passed on only as the
            // source of the original translations.
            if (designReport.IsReportBlock)
            {
                return TryCreateDesignReport(designReport.ReportBlockEntity, true, designReport, out loadedReport);
            }

            return TryCreateDesignReport(designReport.ReportEntity, true, designReport, out loadedReport);
        }

        /// <summary>
        /// Begins comparing two reports on a background thread.
        /// </summary>
        private void StartComparison()
        {
            // Clear UI.
            _reportComparisonFindViewModel.ResetSearchPanel();
            // The running flag is raised before Result is cleared. The Result setter then
            // refreshes the differences texts while the comparison already counts as running, so
            // the find panel and merge buttons stay hidden.
            PercentageComplete = 0.0;
            IsComparisonRunning = true;

            // Clear the previous result.
            Result = null;

            // Snapshot designer state.
            CaptureUndoRedoState();

            // Start comparison on background thread.
            UpdateDifferencesText("ReportComparisonViewModel_WorkingText");
            ProgressText = ReportingResourceHelper.GetResourceString("ReportComparisonViewModel_FirstIterationText");

            // The setter disposes any previous source. A new run is only started when commands are
            // enabled, which requires that no comparison is running, so the old source is already
            // null.
            CancellationTokenSource = new CancellationTokenSource();

            // Create the progress reporter.
            ProgressReporter = new ComparisonProgressReporter(CancellationTokenSource, ReportProgress);

            // Kick off a process which runs on a background thread and reports its result back on the main thread.
            // The current calling environment's context and scheduler is captured so the tasks are scheduled in order of function call.
            Task<ComparisonResult> comparisonTask = Task.Factory.StartNew(PerformComparison, ProgressReporter, ProgressReporter.CancellationToken);
            // The three continuations are mutually exclusive by their options, so exactly one of
            // FinishComparison, OnComparisonCancelled or OnComparisonFaulted runs for each task.
            // They take CancellationToken.None so that a cancelled comparison still gets its
            // cancel continuation on the main thread.
            ContinueInMainThread(comparisonTask, FinishComparison, TaskContinuationOptions.OnlyOnRanToCompletion);
            ContinueInMainThread(comparisonTask, OnComparisonCancelled, TaskContinuationOptions.OnlyOnCanceled);
            ContinueInMainThread(comparisonTask, OnComparisonFaulted, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Captures the state of the undo/redo of the openn report.
        /// </summary>
        private void CaptureUndoRedoState()
        {
            _savedUndoRedoState = GetUndoRedoState();
            OnPropertyChanged(nameof(IsComparisonFresh));
        }

        /// <summary>
        /// Returns the state of the undo/redo of the openn report or <see cref="Guid.Empty"/> if unavailable.
        /// </summary>
        private Guid GetUndoRedoState()
        {
            // An empty Guid stands for no undo history, or for a detached report after the window
            // closes, so two empty states still count as fresh.
            return _openReport?.UndoRedo.NextUndoAction?.Id ?? Guid.Empty;
        }

        /// <summary>
        /// Performs the comparison of the two reports and returns the result.
        /// </summary>
        /// <param name="parameter">
        /// The parameter used by the comparison. THis model supplies a <see cref="ComparisonProgressReporter"/> object.
        /// </param>
        /// <returns>
        /// The result of the comparison of the two reports.
        /// </returns>
        /// <remarks>
        /// This method is run on a background thread.
        /// </remarks>
        private ComparisonResult PerformComparison(object parameter)
        {
            ComparisonProgressReporter progressReporter = parameter as ComparisonProgressReporter;

            if (progressReporter != null)
            {
                progressReporter.CheckIfCancelled();
                EdgeMap map = new EdgeMap(_leftReport, _rightReport, progressReporter);
                return map.PerformComparison();
            }

            // Null is returned only when the state is not a progress reporter; StartComparison
            // always passes one, so FinishComparison can use the result without a null check.
            return null;
        }

        /// <summary>
        /// The method which operates on the main thread when a comparison is cancelled.
        /// </summary>
        private void OnComparisonCancelled(Task<ComparisonResult> comparisonTask)
        {
            // A cancelled run may still have a peeked result. It is kept and given merge
            // descriptors so its differences can still be merged, with the cancelled text shown in
            // place of a finished summary.
            IsComparisonRunning = false;
            IsCancellationPending = false;
            CancellationTokenSource = null;
            IsPeekAvailable = false;

            if (Result != null)
            {
                Result.InitialiseMergeDescriptors();
                OnPropertyChanged(nameof(ShowMergeButtons));
            }

            UpdateDifferencesText("ReportComparisonViewModel_ComparisonCancelledText");
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// The method which operates on the main thread when a comparison has failed.
        /// </summary>
        private void OnComparisonFaulted(Task<ComparisonResult> comparisonTask)
        {
            IsComparisonRunning = false;
            IsCancellationPending = false;
            CancellationTokenSource = null;
            SentPeekRequest = false;
            IsPeekAvailable = false;
            // A failure discards any peeked result because it cannot be known to be consistent.
            Result = null;

            if (comparisonTask.Exception != null)
            {
                // TPL wraps the thrown exception in an AggregateException, so the inner message is
                // preferred for display when there is one.
                string exceptionMessage = comparisonTask.Exception.InnerException != null ? comparisonTask.Exception.InnerException.Message : comparisonTask.Exception.Message;
                _differencesText = string.Format(ReportingResourceHelper.GetResourceString("ReportComparisonViewModel_FailedFormat"), exceptionMessage);
                RefreshDifferencesText();
                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(comparisonTask.Exception);
            }
            else
            {
                UpdateDifferencesText("ReportComparisonViewModel_FailedUnknownErrorText");
            }

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Processes the result of a comparison.
        /// </summary>
        /// <remarks>
        /// This method is run on the main thread once the comparison has completed.
        /// </remarks>
        private void FinishComparison(Task<ComparisonResult> comparisonTask)
        {
            // The source is released before the running flag drops; IsCancelAvailable depends on
            // both and must never report a source that has already been disposed.
            CancellationTokenSource = null;
            IsCancellationPending = false;
            SentPeekRequest = false;
            Result = comparisonTask.Result;
            // Merge descriptors are built only on the main thread after the run ends. Peeked
            // results are assigned while the comparison is running and are not given merge
            // descriptors until it finishes or is cancelled.
            Result.InitialiseMergeDescriptors();
            OnPropertyChanged(nameof(ShowMergeButtons));
            IsPeekAvailable = false;
            // IsComparisonRunning is cleared last because its setter raises ShowMergeButtons and
            // the differences texts, which must read the final Result.
            IsComparisonRunning = false;
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Processes a progress report from a comparison running on a background thread.
        /// </summary>
        /// <remarks>
        /// This method is run on the main thread.
        /// </remarks>
        private void ReportProgress(ComparisonProgressReport progressReport)
        {
            if (progressReport != null)
            {
                PercentageComplete = progressReport.GetPercentageCompletion();

                // Iteration zero is the first pass and has no best cost to show yet. While a
                // cancel is pending the cancelling message set by CancelComparison must not be
                // overwritten by iteration text.
                if (progressReport.Iteration > 0 && IsCancellationPending == false)
                {
                    // The iteration is zero-based in the report, so one is added for display;
                    // iteration 2 is shown as the third.
                    ProgressText = Format("ReportComparisonViewModel_IterationProgressFormat", progressReport.Iteration + 1, progressReport.BestCost);
                    // Peeking is offered only when the background optimum beats the displayed one,
                    // or nothing is displayed yet. For example, a shown result of cost 40 against
                    // a reported best cost of 35 enables peeking, while an equal cost of 40 does
                    // not.
                    IsPeekAvailable = Result == null || Result.Cost > progressReport.BestCost;
                }

                // A peek is answered by the next report that carries an optimum. Reports without
                // one leave the request outstanding, so IsPeekAvailable stays false until the
                // answer arrives.
                if (_sentPeekRequest && progressReport.CurrentOptimum != null)
                {
                    // The request flag is cleared before Result is assigned so property
                    // notifications raised by the Result setter already see peeking as idle.
                    SentPeekRequest = false;
                    IsPeekAvailable = false;
                    Result = progressReport.CurrentOptimum;
                }
            }
        }

        /// <summary>
        /// Queues processing on the main thread after the specified task completes.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the result of the given task.
        /// </typeparam>
        /// <param name="task">
        /// The task returning the value that the continuation is dependent on.
        /// </param>
        /// <param name="taskContinuation">
        /// The task continuation operating on the value of the given task and running on the main thread.
        /// </param>
        /// <param name="continuationOptions">
        /// The conditions under which to schedule the given task.
        /// </param>
        /// <returns>
        /// A task on which to queue another task which will run on success.
        /// </returns>
        private static Task ContinueInMainThread<T>(Task<T> task, Action<Task<T>> taskContinuation, TaskContinuationOptions continuationOptions)
        {
            // Supply the current calling environment's context and scheduler to the tasks so that they are scheduled in the order of function calls.
            return task.ContinueWith(taskContinuation, CancellationToken.None, continuationOptions, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Attempts to refresh the given report from the database.
        /// </summary>
        /// <param name="report">
        ///     The design report to refresh.
        /// </param>
        /// <param name="fetchFromDatabase">
        /// <c>true</c> if the given report is to be refetched from the database, otherwise <c>false</c>.
        /// </param>
        /// <param name="refreshedReport">
        /// An output parameter to which to set the refreshed report if successful, otherwise <c>null</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if a report was successfully refreshed, otherwise <c>false</c>.
        /// </returns>
        private static bool TryRefreshReport(DesignReport report, bool fetchFromDatabase, out DesignReport refreshedReport)
        {
            // Blocks and reports are kept in different entities, so the matching one is brought up
            // to date and translated.
            if (report.IsReportBlock)
            {
                // The entity is updated from the design report first so that an unfetched copy
                // reflects the designer's current state.
                report.UpdateReportBlockEntity();
                return TryCreateDesignReport(report.ReportBlockEntity, fetchFromDatabase, report, out refreshedReport);
            }

            report.UpdateReportDefinitionEntity();
            return TryCreateDesignReport(report.ReportEntity, fetchFromDatabase, report, out refreshedReport);
        }

        /// <summary>
        /// Attempts to fetch the report entity with the same Id from the database and create a design report from it.
        /// </summary>
        /// <param name="fetchFromDatabase">
        /// <c>true</c> if the given entity if to be refetched from the database, otherwise <c>false</c>.
        /// </param>
        /// <param name="originalReport">
        /// An original report to revert to if errors occur after the file is opened, or <c>null</c>.
        /// </param>
        /// <param name="designReport">
        /// If the return value is <c>true</c> then the newly created design report, otherwise <c>null</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if a design report was successfully created, otherwise <c>false</c>.
        /// </returns>
        private static bool TryCreateDesignReport(BaseEntity entity, bool fetchFromDatabase, DesignReport originalReport, out DesignReport designReport)
        {
            designReport = null;

            if (entity != null)
            {
                // The wait cursor covers the database fetch and translation, and is restored on
                // the early false returns as well because it is disposed by the using block.
                using (new WindowHelper.OverrideCursor(Cursors.Wait))
                {
                    ReportDefinition reportDefinition = null;
                    ReportBlock reportBlock = null;

                    if (entity is ReportDefinition foundReportDefinition)
                    {
                        if (fetchFromDatabase)
                        {
                            // Fetching by Id loads the saved copy from the database; without
                            // fetching, the designer's own entity is cloned so the comparison
                            // works on a snapshot.
                            reportDefinition = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(foundReportDefinition.Id);
                            Helper.Output.SyncHelper.RefreshReportDefinition(reportDefinition);
                        }
                        else
                        {
                            reportDefinition = foundReportDefinition;
                        }

                        if (reportDefinition != null)
                        {
                            // The definition is cloned so the design report built from it never
                            // shares the entity with the designer or a cache.
                            reportDefinition = reportDefinition.Clone() as ReportDefinition;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (entity is ReportBlock foundReportBlock)
                    {
                        if (fetchFromDatabase)
                        {
                            reportBlock = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().Get(foundReportBlock.Id);
                            Helper.Output.SyncHelper.RefreshReportBlock(reportBlock);
                        }
                        else
                        {
                            reportBlock = foundReportBlock;
                        }

                        if (reportBlock != null)
                        {
                            reportBlock = reportBlock.Clone() as ReportBlock;
                            // A block is compared by wrapping it in a temporary report definition,
                            // so both reports and blocks reach the same DesignReport constructor.
                            reportDefinition = DesignerMainViewModel.CreateTemporaryReportFromBlock(reportBlock);
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // Create a repair log which is displayed if it holds any messages.
                    RepairLog repairLog = new RepairLog();

                    try
                    {
                        designReport = new DesignReport(reportDefinition, reportBlock, repairLog);
                    }
                    catch (Exception exception)
                    {
                        // A constructor exception is logged as fatal instead of being thrown, so
                        // it shows in the repair log window and leads to the disposal branch
                        // below.
                        repairLog.LogMessage(true, exception.Message);
                    }

                    // The repair log is shown even when the report is usable, so that non-fatal
                    // repairs are reported to the user.
                    if (repairLog.HasMessages)
                    {
                        ReportRepairLogWindow window = new ReportRepairLogWindow();
                        window.DataContext = new ReportRepairLogViewModel(repairLog, false);
                        window.ShowDialog();
                    }

                    if (!repairLog.AnyFatal)
                    {
                        // The definition is checked first because blocks also have a temporary
                        // definition, so for a block the report categories are the ones loaded.
                        if (reportDefinition != null)
                        {
                            // Update report categories.
                            ReportDefinitionCategoryManagerBC reportDefinitionCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
                            designReport.ReportCategories = new ReportCategoryCollection(reportDefinitionCategoryManagerBC.GetCategoriesByReportDefinition(reportDefinition));
                        }
                        else if (reportBlock != null)
                        {
                            // Update block categories.
                            ReportBlockCategoryManagerBC reportBlockCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>();
                            designReport.BlockCategories = new ReportBlockCategoryCollection(reportBlockCategoryManagerBC.GetCategoriesByReportBlock(reportBlock));
                        }

                        // Add original translations that were ignored in the loaded translations.
                        if (fetchFromDatabase == false && originalReport != null)
                        {
                            designReport.Translations.Clear();

                            // Add the translations of the given report that have entries.
                            foreach (ReportTranslation reportTranslation in originalReport.Translations)
                            {
                                if (reportTranslation.Translations.Count > 0)
                                {
                                    designReport.Translations.Add(reportTranslation);
                                }
                            }

                            // The translations are sorted by locale so their order does not depend
                            // on the order of the given report's collection.
                            designReport.Translations.Sort(DesignReport.CompareByLocale.Instance);
                        }
                    }
                    else
                    {
                        // A fatal log may follow a partly built report; it is disposed so the
                        // caller only ever sees null on failure.
                        designReport?.Dispose();
                        designReport = null;
                    }
                }
            }

            return designReport != null;
        }

        /// <summary>
        /// Replaces the given report with the given new report and notifies of the given property changes.
        /// </summary>
        /// <param name="newReport">
        /// The report file to be given access to.
        /// </param>
        /// <param name="report">
        /// The report file to be replaced with the new report.
        /// </param>
        /// <param name="propertyNames">
        /// The properties to be refreshed.
        /// </param>
        private void ReplaceDesignReport(DesignReport newReport, ref DesignReport report, params string[] propertyNames)
        {
            // The old report is disposed before the replacement is assigned, and the caller must
            // not use it afterwards.
            report?.Dispose();
            report = newReport;

            foreach (string propertyName in propertyNames)
            {
                OnNonEntityPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Formats the string resource of the given key with the given arguments.
        /// </summary>
        /// <param name="resourceKey">
        /// The resource key to be transformed.
        /// </param>
        /// <param name="args">
        /// The arguments to be substituted into the resource string.
        /// </param>
        /// <returns>
        /// The formatted string.
        /// </returns>
        private static string Format(string resourceKey, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString(resourceKey), args);
        }

        /// <summary>
        /// Updates the differences text with the string for the given resource key.
        /// </summary>
        /// <param name="resourceKey">
        /// The resource key for the new status.
        /// </param>
        private void UpdateDifferencesText(string resourceKey)
        {
            _differencesText = ReportingResourceHelper.GetResourceString(resourceKey);
            RefreshDifferencesText();
        }

        /// <summary>
        /// Raises change notifications for the differences texts.
        /// </summary>
        private void RefreshDifferencesText()
        {
            OnNonEntityPropertyChanged(nameof(DifferencesText));
            OnNonEntityPropertyChanged(nameof(FullDifferencesText));
            OnNonEntityPropertyChanged(nameof(LeftDocumentTitle));
        }

        /// <summary>
        /// Operates when the comparison window closes and cancels any comparison in progress.
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            // This model removes itself from the designer's list so the designer stops tracking
            // the closed window.
            _designerMainViewModel.ReportComparisonViewModels.Remove(this);

            _reportComparisonWindow.Closing -= OnWindowClosed;
            // Auto advance is persisted only on close, while the find panel width is saved each
            // time it is set.
            ReportDesignerSettings.Instance.ComparisonAutoAdvanceEnabled = _autoAdvanceEnabled;

            // Closing while a run is active cancels it. Its continuation still runs later on the
            // main thread, after the reports below have been disposed.
            if (IsCancelAvailable)
            {
                CancellationTokenSource.Cancel();
            }

            // Detach from open report.
            _openReport.UndoRedo.PropertyChanged -= OnOpenReportChanged;
            _openReport = null;

            // De-allocate reports.
            _leftReport?.Dispose();
            _rightReport?.Dispose();
        }

        /// <summary>
        /// Operates when a property on the open report has changed.
        /// </summary>
        private void OnOpenReportChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "NextUndoAction")
            {
                OnPropertyChanged(nameof(IsComparisonFresh));
            }
        }

        /// <summary>
        /// Operates when a property on the comparison result has changed.
        /// </summary>
        private void OnResultPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ComparisonResult.LeftSelectedDescriptor))
            {
                OnPropertyChanged(nameof(ShowMergeDifferenceButton));
            }
        }

        /// <summary>
        /// Expands the tree down to the given descriptor and selects it.
        /// </summary>
        private void ExpandTreeToDescriptor(ComparisonDescriptor descriptor)
        {
            if (descriptor != null)
            {
                for (ComparisonDescriptor parentDescriptor = descriptor.Parent; parentDescriptor != null; parentDescriptor = parentDescriptor.Parent)
                {
                    parentDescriptor.IsExpanded = true;
                }

                descriptor.IsSelected = true;
            }
        }

        /// <summary>
        /// Displays help for a command.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void ShowHelp(object parameter)
        {
            HelpProvider.ShowTopic(_helpTopic);
        }

        /// <summary>
        /// Returns <c>true</c> if a command is executable.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        /// <returns>
        /// <c>true</c> if the command is executable, otherwise <c>false</c>.
        /// </returns>
        private bool CanExecuteCommand(object parameter)
        {
            return !_isComparisonRunning;
        }

        /// <summary>
        /// Opens a report to compare with the original and initiates a comparison.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void OpenReport(object parameter)
        {
            if (TryOpenReport(_openReport.IsReportBlock, out DesignReport report))
            {
                if (TryRefreshReport(_openReport, false, out DesignReport rightReport))
                {
                    // Each report is disposed only after its replacement exists, so a failed open
                    // leaves the current comparison reports untouched.
                    ReplaceDesignReport(rightReport, ref _rightReport, nameof(RightDocumentName));
                    ReplaceDesignReport(report, ref _leftReport, nameof(LeftDocumentName), nameof(LeftDocumentTitle));
                    StartComparison();
                }
                else
                {
                    // The opened report is only adopted when the right-hand copy can be made as
                    // well; otherwise it is disposed here so it is not leaked.
                    report?.Dispose();
                }
            }
        }

        /// <summary>
        /// Refreshes the report files and compares them again.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void RefreshComparison(object parameter)
        {
            using (new WindowHelper.OverrideCursor(Cursors.Wait))
            {
                // Clearing the result first drops the subscription to the old result before the
                // reports it was built from are disposed by ReplaceDesignReport.
                Result = null;
                OpenDocumentName = _openReport.Name;

                // A single ampersand is used on purpose so both refreshes always run and both out
                // values are set. With a short-circuit the left report would never be fetched when
                // the right one failed, and the else branch could not dispose a report it never
                // saw.
                if (TryRefreshReport(_openReport, false, out DesignReport rightReport) & TryRefreshReport(_leftReport, true, out DesignReport leftReport))
                {
                    ReplaceDesignReport(rightReport, ref _rightReport, nameof(RightDocumentName));
                    ReplaceDesignReport(leftReport, ref _leftReport, nameof(LeftDocumentName), nameof(LeftDocumentTitle));
                    StartComparison();
                }
                else
                {
                    // Either refresh may have succeeded alone; the one that did owns a new report
                    // that is not stored anywhere, so it is disposed here. A failed one is null,
                    // hence the null-conditional calls.
                    rightReport?.Dispose();
                    leftReport?.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the tree view command is executable, otherwise <c>false</c>.
        /// </summary>
        /// <remarks>
        /// This command can operate at any time.
        /// </remarks>
        private bool CanShowTreeView(object parameter)
        {
            if (parameter is ICheckableCommandParameter checkableCommandParameter)
            {
                // The ribbon toggle state is driven by DisplayRichText instead of by the button's
                // own toggling.
                checkableCommandParameter.Handled = true; // Prevents the toggle group from un-toggling the button.
                checkableCommandParameter.IsChecked = !DisplayRichText;
            }

            return true;
        }

        /// <summary>
        /// Fetches the tree view of the report differences.
        /// </summary>
        private void ShowTreeView(object parameter)
        {
            DisplayRichText = false;
        }

        /// <summary>
        /// Returns <c>true</c> if the rich text view command is executable, otherwise <c>false</c>.
        /// </summary>
        /// <remarks>
        /// This command can operate at any time.
        /// </remarks>
        private bool CanShowRichTextView(object parameter)
        {
            if (parameter is ICheckableCommandParameter checkableCommandParameter)
            {
                checkableCommandParameter.Handled = true; // Prevents the toggle group from un-toggling the button.
                checkableCommandParameter.IsChecked = DisplayRichText;
            }

            return true;
        }

        /// <summary>
        /// Fetches the rich text view of the report differences.
        /// </summary>
        private void ShowRichTextView(object parameter)
        {
            // Flow documents are built before the flag changes so the rich text view binds to
            // ready documents.
            Result?.InitialiseFlowDocuments();

            // Find works only in the tree view, so the panel is closed when switching to rich
            // text.
            FindModeEnabled = false;
            DisplayRichText = true;
        }

        /// <summary>
        /// Returns <c>true</c> if the command to select the next difference is executable, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        /// <returns>
        /// <c>true</c> if the command is executable, otherwise <c>false</c>.
        /// </returns>
        private bool CanSelectNextDifference(object parameter)
        {
            if (Result != null && Result.HasDifferences)
            {
                if (DisplayRichText == false)
                {
                    return Result.TryGetNextDifference(out ComparisonDescriptor descriptor);
                }

                // In rich text mode navigation is delegated to the window's scrolling of the text
                // differences.
                return _reportComparisonWindow.CanScrollToNext(Result.RichTextDifferences);
            }

            return false;
        }

        /// <summary>
        /// Selects and scrolls to the next difference after the selected item in the differences tree.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void SelectNextDifference(object parameter)
        {
            if (Result != null && Result.HasDifferences)
            {
                if (DisplayRichText)
                {
                    _reportComparisonWindow.ScrollToNext(Result.RichTextDifferences);
                    return;
                }

                if (Result.TryGetNextDifference(out ComparisonDescriptor difference))
                {
                    ExpandTreeToDescriptor(difference);
                    _reportComparisonWindow.ScrollIntoView(Result.CalculateScrollIndex(difference));
                }
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the command to select the previous difference is executable, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        /// <returns>
        /// <c>true</c> if the command is executable, otherwise <c>false</c>.
        /// </returns>
        private bool CanSelectPreviousDifference(object parameter)
        {
            if (Result != null && Result.HasDifferences)
            {
                if (DisplayRichText == false)
                {
                    return Result.TryGetPreviousDifference(out ComparisonDescriptor descriptor);
                }

                return _reportComparisonWindow.CanScrollToPrevious(Result.RichTextDifferences);
            }

            return false;
        }

        /// <summary>
        /// Selects and scrolls to the previous difference before the selected item in the differences tree.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void SelectPreviousDifference(object parameter)
        {
            if (Result != null && Result.HasDifferences)
            {
                if (DisplayRichText)
                {
                    _reportComparisonWindow.ScrollToPrevious(Result.RichTextDifferences);
                    return;
                }

                if (Result.TryGetPreviousDifference(out ComparisonDescriptor difference))
                {
                    ExpandTreeToDescriptor(difference);
                    _reportComparisonWindow.ScrollIntoView(Result.CalculateScrollIndex(difference));
                }
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the command to select the next merge candidate is executable, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        /// <returns>
        /// <c>true</c> if the command is executable, otherwise <c>false</c>.
        /// </returns>
        private bool CanSelectNextMergeCandidate(object parameter)
        {
            return Result != null && Result.HasMergeCandidates && DisplayRichText == false && Result.TryGetNextMergeCandidate(out ComparisonDescriptor candidate);
        }

        /// <summary>
        /// Moves the selected to the next merge candidate after the selected item in the differences tree and scrolls it into view.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void SelectNextMergeCandidate(object parameter)
        {
            if (Result != null && Result.HasMergeCandidates && DisplayRichText == false && Result.TryGetNextMergeCandidate(out ComparisonDescriptor candidate))
            {
                ExpandTreeToDescriptor(candidate);
                _reportComparisonWindow.ScrollIntoView(Result.CalculateScrollIndex(candidate));
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the command to select the previous merge candidate is executable, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        /// <returns>
        /// <c>true</c> if the command is executable, otherwise <c>false</c>.
        /// </returns>
        private bool CanSelectPreviousMergeCandidate(object parameter)
        {
            return Result != null && Result.HasMergeCandidates && DisplayRichText == false && Result.TryGetPreviousMergeCandidate(out ComparisonDescriptor candidate);
        }

        /// <summary>
        /// Selects and scrolls to the previous merge candidate before the selected item in the differences tree.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void SelectPreviousMergeCandidate(object parameter)
        {
            if (Result != null && Result.HasMergeCandidates && DisplayRichText == false && Result.TryGetPreviousMergeCandidate(out ComparisonDescriptor candidate))
            {
                ExpandTreeToDescriptor(candidate);
                _reportComparisonWindow.ScrollIntoView(Result.CalculateScrollIndex(candidate));
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the command to merge selected item is executable, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        /// <returns>
        /// <c>true</c> if the command is executable, otherwise <c>false</c>.
        /// </returns>
        private bool CanMergeDifference(object parameter)
        {
            // Merging needs a finished result shown as a tree, an unedited designer since the
            // capture and a designer in design mode.
            return Result != null && IsComparisonRunning == false && DisplayRichText == false && IsComparisonFresh && _designerMainViewModel.InDesignMode;
        }

        /// <summary>
        /// Returns <c>true</c> if the command to merge selected item is executable, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        /// <returns>
        /// <c>true</c> if the command is executable, otherwise <c>false</c>.
        /// </returns>
        private bool CanMergeSelectedDifference(object parameter)
        {
            if (CanMergeDifference(parameter) && parameter is ComparisonDescriptor difference && difference.CanMerge)
            {
                // Create actions are excluded here and handled by the delete command, so exactly
                // one of the two commands is enabled for a mergeable difference.
                return difference.MergeAction != MergeAction.Insert;
            }

            return false;
        }

        /// <summary>
        /// Returns <c>true</c> if the command to delete selected item is executable, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        /// <returns>
        /// <c>true</c> if the command is executable, otherwise <c>false</c>.
        /// </returns>
        private bool CanDeleteSelectedDifference(object parameter)
        {
            if (CanMergeDifference(parameter) && parameter is ComparisonDescriptor difference && difference.CanMerge)
            {
                return difference.MergeAction == MergeAction.Insert;
            }

            return false;
        }

        /// <summary>
        /// Merges the differences into the left-hand report.
        /// </summary>
        /// <param name="parameter">
        /// Optionally an item to be merged.
        /// </param>
        private void MergeDifference(object parameter)
        {
            if (parameter is ComparisonDescriptor difference && difference.CanMerge)
            {
                // The difference is selected first so that Result.LeftSelectedDescriptor and the
                // merge buttons follow the item that is being merged.
                difference.IsSelected = true;
                IUiState previousState = DesignerUiState.Create(_designerMainViewModel);

                // Track the mutations in a document update result.
                DocumentUpdateResult documentUpdateResult = new DocumentUpdateResult();

                // Perform the merge.
                List<string> failures = difference.Merge(_openReport, previousState, documentUpdateResult);

                if (failures.Count == 0)
                {
                    // Clear any selection.
                    SelectionManager selectionManager = _designerMainViewModel.SelectionManager;

                    // The selection manager may be null, and then the designer selection is left
                    // alone.
                    if (selectionManager != null)
                    {
                        if (difference.TryGetSelectableItem(out VisualDesignItem selectableItem))
                        {
                            selectionManager.SelectItem(selectableItem);
                        }
                        else
                        {
                            selectionManager.ClearSelection();
                        }
                    }

                    _designerMainViewModel.UpdateAfterAction(documentUpdateResult);
                    // The merge itself adds an undo action to the open report. Recapturing here
                    // keeps the comparison fresh so further merges stay enabled after merges made
                    // from this window.
                    CaptureUndoRedoState();
                }
                else
                {
                    string resourceKey = difference is ComparisonItemDescriptor ? "ReportComparisonViewModel_ItemMergeFailedMessageFormat" : "ReportComparisonViewModel_PropertyMergeFailedMessageFormat";
                    ReportingMessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString(resourceKey), string.Join(Environment.NewLine, failures)), ReportingResourceHelper.GetResourceString("ReportComparisonViewModel_MergeFailedMessageTitle"), MessageBoxButton.OK, MessageBoxImage.Error);
                }

                // Mergeability is refreshed after a failure as well, since a partly applied merge
                // may still have changed what can be merged.
                Result.RefreshMergeability();
                OnPropertyChanged(nameof(ShowMergeButtons));

                // Auto advance runs only after a successful merge, so a failure leaves the failing
                // difference selected.
                if (failures.Count == 0 && _autoAdvanceEnabled)
                {
                    SelectNextMergeCandidate(difference);
                }
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the command to toggle the auto-advance flag is executable and returns the current state, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        /// <returns>
        /// <c>true</c> if the command is executable, otherwise <c>false</c>.
        /// </returns>
        private bool CanToggleAutoAdvance(object parameter)
        {
            if (parameter is ICheckableCommandParameter checkableCommandParameter)
            {
                checkableCommandParameter.Handled = true; // Prevents the toggle group from un-toggling the button.
                checkableCommandParameter.IsChecked = _autoAdvanceEnabled;
            }

            return true;
        }

        /// <summary>
        /// Toggles whether or not the destination of a selected merge is made current.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void ToggleAutoAdvance(object parameter)
        {
            _autoAdvanceEnabled = !_autoAdvanceEnabled;
        }

        /// <summary>
        /// Returns <c>true</c> if the command to toggle the find UI is executable, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        /// <returns>
        /// <c>true</c> if the command is executable, otherwise <c>false</c>.
        /// </returns>
        private bool CanExecuteFind(object parameter)
        {
            // Find works only on a finished result in the tree view.
            return Result != null && IsComparisonRunning == false && DisplayRichText == false;
        }

        /// <summary>
        /// Toggles the flag for the find UI.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void ToggleFindMode(object parameter)
        {
            FindModeEnabled = !FindModeEnabled;
        }

        /// <summary>
        /// Returns <c>true</c> if the command to cancel a comparison is executable, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private bool CanCancelComparison(object parameter)
        {
            return IsCancelAvailable;
        }

        /// <summary>
        /// Cancels a comparison in progress.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void CancelComparison(object parameter)
        {
            if (IsCancelAvailable)
            {
                // Setting the pending flag first makes IsCancelAvailable false, which disables the
                // cancel command so a second click cannot cancel twice.
                IsCancellationPending = true;
                // A pending peek is dropped because ReportProgress stops offering peeks while a
                // cancel is pending, and an outstanding request would otherwise keep the peek
                // button disabled.
                SentPeekRequest = false;
                UpdateDifferencesText("ReportComparisonViewModel_CancellingDifferencesText");
                ProgressText = ReportingResourceHelper.GetResourceString("ReportComparisonViewModel_CancellingProgressMessage");
                // Cancel is called only while the source is live. The continuation clears it
                // afterwards, and the CancellationTokenSource setter disposes the old source.
                CancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the command to peek at the results of an  in-progress comparison is executable, otherwise <c>false</c>.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private bool CanPeekAtResults(object parameter)
        {
            return IsPeekAvailable;
        }

        /// <summary>
        /// Requests the current results of the comparison running in the background thread.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void PeekAtResults(object parameter)
        {
            if (IsPeekAvailable)
            {
                SentPeekRequest = true;
                ProgressReporter.Peek();
            }
        }

        /// <summary>
        /// Closes the backstage view of the window.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void OnCloseBackstageView(object parameter)
        {
            _reportComparisonWindow.Ribbon.IsApplicationMenuOpen = false;
        }

        /// <summary>
        /// Closes this window of the report designer.
        /// </summary>
        /// <param name="parameter">
        /// Expected not to be used.
        /// </param>
        private void CloseWindow(object parameter)
        {
            Close(true);
        }

        /// <summary>
        /// Opens report comparison options.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// A <see cref="ExecutedRoutedEventArgs"/> object containing the event data.
        /// </param>
        private void CustomizeQuickAccessToolBar(object sender, ExecutedRoutedEventArgs e)
        {
            // The QAT customise command is redirected to the options page of this window's
            // backstage.
            ReportComparisonBackstageViewModel.ReportComparisonOptionsCommand.Execute(ReportComparisonOptionsViewModel.InitialPage.CustomizeQat);
        }

        #endregion
    }
}
