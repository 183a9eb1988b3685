using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.DocumentManagement;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ManagerBC.Log;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Composer;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Designer;
using LormeNix.Reporting.ViewModel.Viewer;
using SetZoomViewModel = LormeNix.Reporting.ViewModel.Designer.SetZoomViewModel;
using OptionsWindowViewModel = LormeNix.Reporting.ViewModel.Designer.OptionsWindowViewModel;

namespace LormeNix.Reporting.ViewModel.Composer
{
    /// <summary>
    /// Report Composer Window's associated ViewModel.
    /// </summary>
    public class ComposerMainViewModel : BaseReportMainViewModel
    {
        #region Command classes

        /// <summary>
        /// Internal command class for the set zoom command
        /// </summary>
        internal class SetZoomCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public SetZoomCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter);
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                SetZoomWindow setZoomWindow = new SetZoomWindow();

                var fitPageZoomRate = ViewModel.CalculateZoomRate(PageMode.FitPage);
                var fitWidthZoomRate = ViewModel.CalculateZoomRate(PageMode.FitWidth);
                SetZoomViewModel setZoomViewModel = new SetZoomViewModel(ViewModel.PageMode, ViewModel.ZoomRate, fitPageZoomRate, fitWidthZoomRate);

                setZoomWindow.DataContext = setZoomViewModel;

                var dialogResult = setZoomWindow.ShowDialog();
                if (dialogResult.GetValueOrDefault(false))
                {
                    if (setZoomViewModel.SelectedPageMode == PageMode.Zoom)
                    {
                        // The dialog works in percent while ZoomRate is a fraction, so 150 becomes
                        // 1.5.
                        ViewModel.ZoomRate = setZoomViewModel.ZoomRate / 100.0d;
                    }
                    else
                    {
                        ViewModel.PageMode = setZoomViewModel.SelectedPageMode;
                    }
                }
            }
        }

        /// <summary>
        /// Internal command class for the change zoom command
        /// </summary>
        internal class ChangeZoomCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public ChangeZoomCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                double zoomDelta;

                if (parameter != null)
                {
                    // The parameter must be a boxed float; a double or any other type throws here.
                    // A null parameter zooms in by 0.1.
                    zoomDelta = (float)parameter;
                }
                else
                {
                    zoomDelta = 0.1;
                }

                ViewModel.ZoomRate = ViewModel.ZoomRate + zoomDelta;
            }
        }

        /// <summary>
        /// Class defintion for the ComposerHelpCmd
        /// </summary>
        internal class ComposerHelpCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public ComposerHelpCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter);
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                HelpProvider.ShowTopic(ReportingResourceHelper.ComposerInitialHelpTopic);
            }
        }

        /// <summary>
        /// Class defintion for the NewReportCmd
        /// </summary>
        internal class NewReportCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public NewReportCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                var reportDef = new ReportDefinition();
                reportDef.ComposerModel = "<ComposedReport/>";

                WindowManager.Instance.CreateWindow(reportDef, ViewModel, true);
            }
        }

        /// <summary>
        /// Class defintion for the OpenReportCmd
        /// </summary>
        internal class OpenReportCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public OpenReportCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                var openDialog = new OpenDesignReportingItemWindow(PersistFor.Composer);
                var openDlgViewModel = new OpenDesignReportingItemViewModel(true, PersistFor.Composer);
                openDialog.DataContext = openDlgViewModel;
                var result = openDialog.ShowDialog();
                if (result.GetValueOrDefault(false)
                    && openDlgViewModel.SelectedReportingItem != null)
                {
                    ReportDefinition report = openDlgViewModel.SelectedReportingItem.Report;
                    // Templates are realised before the composed check, whereas the recent-report
                    // path below only realises them after that check passes.
                    ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, report, false);
                    if (ReportDefinitionManagerBC.IsComposedReportDefinition(report))
                    {
                        WindowManager.Instance.CreateWindow(report, ViewModel, true);
                    }
                    else
                    {
                        _ = MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("ComposerMainWindow_OpenError"),
                            report.Name), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"));
                    }
                }
            }
        }

        /// <summary>
        /// Class defintion for the OpenRecentReportCmd
        /// </summary>
        internal class OpenRecentReportCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public OpenRecentReportCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter);
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                if (parameter is DocumentReference docRef)
                {
                    if (docRef.Tag is Controls.ReportingRecentDocument recentDoc &&
                        recentDoc.ItemType.Name == typeof(ReportDefinition).Name)
                    {
                        ReportDefinition report = EntityCacheFactory.Instance.GetCache<ReportDefinition>().GetValue(recentDoc.OpenedItemId);
                        if (report != null)
                        {
                            if (ReportDefinitionManagerBC.IsComposedReportDefinition(report))
                            {
                                ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, report, false);
                                WindowManager.Instance.CreateWindow(report, ViewModel, true);
                            }
                            else
                            {
                                _ = MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("ComposerMainWindow_OpenError"),
                                        report.Name), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"));
                                // Entries that no longer open as composed reports, or no longer
                                // exist, are dropped from the recent list so they are not offered
                                // again.
                                ReportingRecentDocumentManager.ComposerInstance.RemoveDocument(recentDoc);
                            }
                        }
                        else
                        {
                            _ = MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("ComposerMainWindow_OpenError"),
                                        recentDoc.OpenedItemName), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"));
                            ReportingRecentDocumentManager.ComposerInstance.RemoveDocument(recentDoc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Class defintion for the SaveReportCmd
        /// </summary>
        internal class SaveReportCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public SaveReportCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return ViewModel.ComposedReport != null;
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                ViewModel.Save(false);
            }
        }

        /// <summary>
        /// Class defintion for the SaveAsReportCmd
        /// </summary>
        internal class SaveAsReportCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public SaveAsReportCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return ViewModel.ComposedReport != null;
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                ViewModel.Save(true);
            }
        }

        /// <summary>
        /// Class defintion for the CloseReportCmd
        /// </summary>
        internal class CloseReportCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public CloseReportCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return ViewModel.ComposedReport != null;
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                WindowManager.Instance.CloseWindow(ViewModel);
            }
        }

        /// <summary>
        /// Class declaration for ReportComposerOptionsCmd
        /// </summary>
        internal class ReportComposerOptionsCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public ReportComposerOptionsCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter);
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                var initialPage = ComposerOptionsWindowViewModel.InitialPage.First;
                // The ribbon passes a CheckableCommandParameter, which is ignored so the options
                // window opens on its first page.
                if (!(parameter is CheckableCommandParameter) && parameter != null)
                {
                    initialPage = (ComposerOptionsWindowViewModel.InitialPage)parameter;
                }

                var optionsWindow = new ComposerOptionsWindow();
                var optionsWindowVM = new ComposerOptionsWindowViewModel(ViewModel, initialPage);
                optionsWindow.DataContext = optionsWindowVM;

                _ = optionsWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Class definition for ExitApplicationCmd
        /// </summary>
        internal class ExitApplicationCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public ExitApplicationCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter);
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                WindowManager.Instance.CloseAll(true);
                if (!ViewModel.IsRunningInProcess)
                {
                    Application.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// Class definition for PreviewSizeChangedCmd
        /// </summary>
        internal class PreviewSizeChangedCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public PreviewSizeChangedCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter);
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {
                ViewModel.UpdateZoomState();
            }
        }

        /// <summary>
        /// Class definition for CancelModeCmd
        /// </summary>
        internal class CancelModeCmd : BaseCommand<ComposerMainViewModel>
        {
            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="viewModel"></param>
            public CancelModeCmd(ComposerMainViewModel viewModel)
                : base(viewModel)
            {

            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns>
            /// <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter);
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="parameter">The command parameter.</param>
            public override void Execute(object parameter)
            {

            }
        }
        #endregion


        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="viewDispatcher">The view dispatcher.</param>
        public ComposerMainViewModel(Dispatcher viewDispatcher, Ribbon mainRibbon)
            : base(viewDispatcher, mainRibbon)
        {
            _showHorizontalRuler = LormeNix.Reporting.Helper.ReportComposerSettings.Instance.ShowHorizontalRuler;
            _showVerticalRuler = LormeNix.Reporting.Helper.ReportComposerSettings.Instance.ShowVerticalRuler;
            _measurementUnitOfRuler = LormeNix.Reporting.Helper.ReportComposerSettings.Instance.MeasurementUnitOfRuler;

            this.EditBlockCommand = new DelegateCommand(EditBlock, CanEditBlock);

            _composerWorkspaceViewModel = new ComposerWorkspaceViewModel(this);
            _propertiesUCViewModel = new PropertiesUCViewModel(this);
            _composerBackstageViewModel = new ComposerBackstageViewModel(this);
            _composerHomeTabViewModel = new ComposerHomeTabViewModel(this);
            _composerViewTabViewModel = new ComposerViewTabViewModel(this);
            _availableBlocksViewModel = new AvailableBlocksUCViewModel(this);

            _zoomRate = 1.0d;
            _pageMode = PageMode.ActualSize;
        }

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is running in process.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is running in process; otherwise, <c>false</c>.
        /// </value>
        public bool IsRunningInProcess
        {
            get
            {
                return WindowManager.Instance.IsRunningInProcess;
            }
        }

        private ComposerBackstageViewModel _composerBackstageViewModel;
        /// <summary>
        /// Gets the composer backstage view model.
        /// </summary>
        /// <value>The composer backstage view model.</value>
        public ComposerBackstageViewModel ComposerBackstageViewModel
        {
            get { return _composerBackstageViewModel; }
        }

        private ComposerHomeTabViewModel _composerHomeTabViewModel;
        /// <summary>
        /// Gets the Composer home tab view model.
        /// </summary>
        /// <value>The Composer home tab view model.</value>
        public ComposerHomeTabViewModel ComposerHomeTabViewModel
        {
            get { return _composerHomeTabViewModel; }
        }

        private ComposerViewTabViewModel _composerViewTabViewModel;
        /// <summary>
        /// Gets the Composer view tab view model.
        /// </summary>
        /// <value>The Composer view tab view model.</value>
        public ComposerViewTabViewModel ComposerViewTabViewModel
        {
            get { return _composerViewTabViewModel; }
        }

        #endregion

        public override Guid? OpenItemId
        {
            get
            {
                if (_currentComposedReportDefinition != null)
                {
                    return _currentComposedReportDefinition.Id;
                }
                else
                {
                    return null;
                }
            }
        }

        private ReportDefinition _currentComposedReportDefinition;
        /// <summary>
        /// Gets or sets the report definition currently open in the Composer.
        /// </summary>
        /// <value>The current report definition.</value>
        public ReportDefinition CurrentReportDefinition
        {
            get { return _currentComposedReportDefinition; }
            set
            {
                if (_currentComposedReportDefinition != value)
                {
                    _currentComposedReportDefinition = value;
                    OnNonEntityPropertyChanged(nameof(CurrentReportDefinition));
                    OnNonEntityPropertyChanged(nameof(DynamicDocumentName));
                    OnNonEntityPropertyChanged(nameof(ReportOpen));
                }
            }
        }

        /// <summary>
        /// Gets the window title.
        /// </summary>
        /// <value>The window title.</value>
        public string WindowTitle
        {
            get
            {
                return ReportingResourceHelper.GetResourceString("ComposerMainWindow_WindowTitle");
            }
        }

        /// <summary>
        /// The dynamic title of the document
        /// for the gui
        /// </summary>
        public override string DynamicDocumentName
        {
            get
            {
                if (CurrentReportDefinition == null || string.IsNullOrEmpty(CurrentReportDefinition.Name))
                {
                    return string.Empty;
                }
                else
                {
                    if (CurrentReportDefinition.Name == CurrentReportDefinition.UiName)
                    {
                        return string.Format(ReportingResourceHelper.GetResourceString("ComposerMainWindow_Report_DocumentName"),
                            CurrentReportDefinition.Name);
                    }
                    else
                    {
                        return string.Format(ReportingResourceHelper.GetResourceString("ComposerMainWindow_Report_LocalizedDocumentName"),
                            CurrentReportDefinition.Name, CurrentReportDefinition.UiName);
                    }
                }
            }
        }

        private string _statusBarText;
        /// <summary>
        /// Gets or sets the state bar info text.
        /// </summary>
        /// <value>The state bar info text.</value>
        public string StatusBarInfoText
        {
            get { return _statusBarText; }
            set
            {
                if (_statusBarText != value)
                {
                    _statusBarText = value;
                    // The toggle flips on every text change so bound views can detect a change
                    // even when the same kind of message is shown again.
                    _statusBarInfoTextToggleState = !_statusBarInfoTextToggleState;
                    OnPropertyChanged("StatusBarInfoText");
                    OnPropertyChanged("StatusBarInfoTextToggleState");
                }
            }
        }

        private bool _statusBarInfoTextToggleState;
        /// <summary>
        /// Gets the state bar info text toggle state.
        /// </summary>
        /// <value>The state bar info text toggle state.</value>
        public bool StatusBarInfoTextToggleState
        {
            get { return _statusBarInfoTextToggleState; }
        }

        private double _zoomRate;
        /// <summary>
        /// The current zoom applied to report content displayed in the preview pane, as a percentage.
        /// Set this to change the zoom.
        /// </summary>
        public double ZoomRate
        {
            get { return _zoomRate; }
            set
            {
                // The value is clamped to 0.1 to 4.0, so 0.05 becomes 0.1 and 5 becomes 4.0. Any
                // real change also switches the mode to ZoomRate.
                if (value < 0.1) // minZoom
                {
                    value = 0.1;
                }
                else if (value > 4.0d)  // maxZoom
                {
                    value = 4.0d;
                }

                if (_zoomRate != value)
                {
                    // Since these can be out of sync, keep a reference to the original zoom rate before assigning the new value.
                    ComposerWorkspaceView.SetZoomScrollAdjust(_zoomRate, value);

                    _zoomRate = value;
                    PageMode = PageMode.Zoom;

                    OnPropertyChanged("ZoomRate");
                }
            }
        }

        private PageMode _pageMode;
        /// <summary>
        /// Gets or sets the page mode.
        /// </summary>
        /// <value>The page mode.</value>
        public PageMode PageMode
        {
            get { return _pageMode; }
            set
            {
                if (_pageMode != value)
                {
                    _pageMode = value;

                    // Fit modes work out their own rate; ZoomRate mode keeps whatever rate was
                    // set, which also stops the ZoomRate setter from recursing through here.
                    if (_pageMode != PageMode.Zoom)
                    {
                        UpdateZoomState();
                    }

                    OnNonEntityPropertyChanged(nameof(PageMode));
                    ComposerViewTabViewModel.RequestInvalidateRequery(nameof(PageMode));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a report open.
        /// </summary>
        /// <value><c>true</c> if this instance is report open; otherwise, <c>false</c>.</value>
        public override bool ReportOpen
        {
            get
            {
                return _composedReport != null;
            }
        }

        private ComposedReport _composedReport;
        /// <summary>
        /// Gets or sets the designer document panel viewmodel.
        /// </summary>
        /// <value>The designer document panel viewmodel.</value>
        public ComposedReport ComposedReport
        {
            get { return _composedReport; }
            set
            {
                if (_composedReport != value)
                {
                    if (_composedReport != null)
                    {
                        _composedReport.PropertyChanged -= OnReportPropertyChanged;
                        _composedReport.CleanUp();
                    }

                    _composedReport = value;

                    if (_composedReport != null)
                    {
                        _composedReport.PropertyChanged += OnReportPropertyChanged;
                    }

                    OnNonEntityPropertyChanged("ComposedReport");
                    OnNonEntityPropertyChanged(nameof(ReportOpen));
                    RequestInvalidateRequery("ComposedReport");
                }
            }
        }

        private ComposerWorkspaceView _composerWorkspaceView;
        /// <summary>
        /// Gets the composer workspace view.
        /// </summary>
        /// <value>The composer workspace view.</value>
        public ComposerWorkspaceView ComposerWorkspaceView
        {
            get
            {
                if (_composerWorkspaceView == null)
                {
                    _composerWorkspaceView = new ComposerWorkspaceView();
                    _composerWorkspaceView.DataContext = ComposerWorkspaceViewModel;
                    _composerWorkspaceView.SizeChangedCommand = PreviewSizeChangedCommand;
                    _composerWorkspaceView.CanvasDragDeltaCommand = ComposerWorkspaceViewModel.CanvasDragThumbDeltaCommand;
                    _composerWorkspaceView.DropCommand = ComposerWorkspaceViewModel.DragToWorkspaceCommand;
                    _composerWorkspaceView.DragMoveCommand = ComposerWorkspaceViewModel.DragMoveItemCommand;

                    Binding selectedItemBinding = new Binding("SelectedItem");
                    selectedItemBinding.Mode = BindingMode.TwoWay;
                    _composerWorkspaceView.SetBinding(ComposerWorkspaceView.SelectedItemProperty, selectedItemBinding);
                }

                return _composerWorkspaceView;
            }
        }

        private ComposerWorkspaceViewModel _composerWorkspaceViewModel;
        /// <summary>
        /// Gets the viewmodel of the composer workspace.
        /// </summary>
        public ComposerWorkspaceViewModel ComposerWorkspaceViewModel
        {
            get { return _composerWorkspaceViewModel; }
        }

        private bool _showHorizontalRuler;
        /// <summary>
        /// Gets or sets a value indicating whether [show horizontal ruler].
        /// </summary>
        /// <value><c>true</c> if [show horizontal ruler]; otherwise, <c>false</c>.</value>
        public bool ShowHorizontalRuler
        {
            get { return _showHorizontalRuler; }
            set
            {
                if (_showHorizontalRuler != value)
                {
                    _showHorizontalRuler = value;
                    OnPropertyChanged("ShowHorizontalRuler");
                }
            }
        }

        private bool _showVerticalRuler;
        /// <summary>
        /// Gets or sets a value indicating whether [show vertical ruler].
        /// </summary>
        /// <value><c>true</c> if [show vertical ruler]; otherwise, <c>false</c>.</value>
        public bool ShowVerticalRuler
        {
            get { return _showVerticalRuler; }
            set
            {
                if (_showVerticalRuler != value)
                {
                    _showVerticalRuler = value;
                    OnPropertyChanged("ShowVerticalRuler");
                }
            }
        }

        string _measurementUnitOfRuler;
        /// <summary>
        /// Gets and sets Inches, Centimeters, or Millimeters for the ruler's measurement unit selection.
        /// </summary>
        public string MeasurementUnitOfRuler
        {
            get
            {
                return _measurementUnitOfRuler;
            }
            set
            {
                if (this._measurementUnitOfRuler != value)
                {
                    this._measurementUnitOfRuler = value;
                    OnNonEntityPropertyChanged(nameof(MeasurementUnitOfRuler));
                }
            }
        }

        private ToolWindow _availableBlocksToolWindow;
        /// <summary>
        /// Gets a value indicating whether this instance is available blocks tool window open.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is available blocks tool window open; otherwise, <c>false</c>.
        /// </value>
        public bool IsAvailableBlocksToolWindowOpen
        {
            get { return _availableBlocksToolWindow.IsOpen; }
        }

        private ToolWindow _propertiesToolWindow;
        /// <summary>
        /// Gets a value indicating whether this instance is properties tool window open.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is properties tool window open; otherwise, <c>false</c>.
        /// </value>
        public bool IsPropertiesToolWindowOpen
        {
            get { return _propertiesToolWindow.IsOpen; }
        }

        private AvailableBlocksUCViewModel _availableBlocksViewModel;
        /// <summary>
        /// Gets the view model for the AvailableBlocksUC.
        /// </summary>
        public AvailableBlocksUCViewModel AvailableBlocksUCViewModel
        {
            get { return _availableBlocksViewModel; }
        }

        PropertiesUCViewModel _propertiesUCViewModel;
        /// <summary>
        /// Gets the view model for the PropertiesUC.
        /// </summary>
        public PropertiesUCViewModel PropertiesUCViewModel
        {
            get { return _propertiesUCViewModel; }
        }

        private bool _areReportSettingsModified;
        /// <summary>
        /// Gets a value indicating whether report settings have been modified.
        /// </summary>
        /// <remarks>
        /// This flag is set when saving a composed report if there are now new or removed report settings that
        /// the report previously did not, or didn't, have.  This is to be used by calling code to determine
        /// whether it should reload the report definition to reload its report settings structure after the save.
        /// </remarks>
        public bool AreReportSettingsModified
        {
            get
            {
                return _areReportSettingsModified;
            }
        }

        private ContextDataDescriptor _contextDataDescriptor;
        /// <summary>
        /// Gets a ContextDataDescriptor that holds all context data schema for this report.
        /// </summary>
        internal ContextDataDescriptor ContextDataDescriptor
        {
            get
            {
                if (_contextDataDescriptor == null)
                {
                    _contextDataDescriptor = new ContextDataDescriptor(null);
                }
                return _contextDataDescriptor;
            }
        }

        #region Commands

        private ICommand _changeZoomCommand;
        /// <summary>
        /// Gets the ChangeZoomCommand property.
        /// </summary>
        public ICommand ChangeZoomCommand
        {
            get
            {
                if (_changeZoomCommand == null)
                {
                    _changeZoomCommand = new ChangeZoomCmd(this);
                }
                return _changeZoomCommand;
            }
        }

        private ICommand _setZoomCommand;
        /// <summary>
        /// Gets the SetZoomCommand property.
        /// </summary>
        public ICommand SetZoomCommand
        {
            get
            {
                if (_setZoomCommand == null)
                {
                    _setZoomCommand = new SetZoomCmd(this);
                }
                return _setZoomCommand;
            }
        }

        private ICommand _composerHelpCommand;
        /// <summary>
        /// Gets the ComposerHelpCommand property.
        /// </summary>
        public ICommand ComposerHelpCommand
        {
            get
            {
                if (_composerHelpCommand == null)
                {
                    _composerHelpCommand = new ComposerHelpCmd(this);
                }
                return _composerHelpCommand;
            }
        }

        private ICommand _previewSizeChangedCommand;
        /// <summary>
        /// Gets the PreviewSizeChangedCommand property.
        /// </summary>
        public ICommand PreviewSizeChangedCommand
        {
            get
            {
                if (_previewSizeChangedCommand == null)
                {
                    _previewSizeChangedCommand = new PreviewSizeChangedCmd(this);
                }
                return _previewSizeChangedCommand;
            }
        }

        private ICommand _cancelModeCommand;
        /// <summary>
        /// Gets the CancelModeCommand property.
        /// </summary>
        public ICommand CancelModeCommand
        {
            get
            {
                if (_cancelModeCommand == null)
                {
                    _cancelModeCommand = new CancelModeCmd(this);
                }
                return _cancelModeCommand;
            }
        }

        /// <summary>
        /// Gets the EditBlockCommand property.
        /// </summary>
        public ICommand EditBlockCommand
        {
            get;
            private set;
        }
        #endregion

        #region ViewModel Methods
        /// <summary>
        /// Requests the invalidate requery.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void RequestInvalidateRequery(string propertyName)
        {
            this.OnNonEntityPropertyChanged(propertyName);
            _composerHomeTabViewModel.RequestInvalidateRequery(propertyName);
            _composerViewTabViewModel.RequestInvalidateRequery(propertyName);
            _composerWorkspaceViewModel.RequestInvalidateRequery(propertyName);
            _propertiesUCViewModel.RequestInvalidateRequery(propertyName);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Attaches command bindings not part of the Ribbon object tree.
        /// </summary>
        /// <param name="window">The main application window</param>
        public void AttachRoutedCommandHandlers(Window window)
        {
            window.CommandBindings.Add(
                new CommandBinding(RibbonCommands.CustomizeQuickAccessToolBar, CustomizeQuickAccessToolBarCommand_Execute));
        }

        internal void AttachToolWindowHandlers(DockSite dockSite)
        {
            // Locate frequently needed tool windows.
            foreach (ToolWindow toolWindow in dockSite.ToolWindows)
            {
                // This assumes every tool window has a Tag; one without a Tag throws here. The
                // toggle and IsOpen members below likewise need both windows found.
                switch (toolWindow.Tag.ToString())
                {
                    case "AvailableBlocksWindow":
                        _availableBlocksToolWindow = toolWindow;
                        break;
                    case "PropertiesWindow":
                        _propertiesToolWindow = toolWindow;
                        break;
                }
            }

            dockSite.WindowsOpened += OnDockSiteWindowsChanged;
            dockSite.WindowsClosed += OnDockSiteWindowsChanged;
        }

        /// <summary>
        /// Calculates the zoom rate appropriate for the specified page mode.
        /// </summary>
        /// <param name="pageMode">The page mode to calculate the zoom based on.</param>
        /// <returns>The appropriate zoom rate.</returns>
        public double CalculateZoomRate(PageMode pageMode)
        {
            var physicalPageWidth = 0.0d;
            var physicalPageHeight = 0.0d;

            if (_composedReport != null)
            {
                physicalPageWidth = _composedReport.PhysicalPageWidth;
                physicalPageHeight = _composedReport.PhysicalPageHeight;
            }

            return ComposerWorkspaceView.CalculateZoomRate(pageMode, ZoomRate, physicalPageWidth, physicalPageHeight);
        }

        /// <summary>
        /// Toggles the properties tool window.
        /// </summary>
        public void TogglePropertiesToolWindow()
        {
            if (_propertiesToolWindow.IsOpen)
            {
                _propertiesToolWindow.Close();
            }
            else
            {
                _propertiesToolWindow.Open();
            }

            ComposerViewTabViewModel.RequestInvalidateRequery(nameof(this.IsPropertiesToolWindowOpen));
        }

        /// <summary>
        /// Toggles the available blocks tool window.
        /// </summary>
        public void ToggleAvailableBlocksToolWindow()
        {
            if (_availableBlocksToolWindow.IsOpen)
            {
                _availableBlocksToolWindow.Close();
            }
            else
            {
                _availableBlocksToolWindow.Open();
            }

            ComposerViewTabViewModel.RequestInvalidateRequery(nameof(this.IsAvailableBlocksToolWindowOpen));
        }

        /// <summary>
        /// Saves the report.
        /// </summary>
        /// <param name="saveAs">If true, performs a "save as".</param>
        /// <returns>True if the report was saved or was already saved prior to the call, otherwise false.</returns>
        public bool Save(bool saveAs)
        {
            bool saved = false;
            if (this.ReportOpen)
            {
                ReportDefinitionManagerBC reportDefinitionManagerBC =
                    ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();

                ReportDefinition recentEntity = reportDefinitionManagerBC.Get(_composedReport.Entity.Id);

                ICollection<ReportDefinitionCategory> currentCategories = _composedReport.Categories;

                // Save As requested if report hasn't yet been saved.
                if (recentEntity == null)
                {
                    saveAs = true;
                }

                // This confirmation only applies to an in-place save of a report that is currently
                // secured in the store but no longer flagged secured here. Any answer other than
                // Yes stops the save with nothing changed.
                if (!saveAs && !_composedReport.IsSecured
                    && ReportingSecurityManager.IsReportDefinitionSecured(_composedReport.Entity.Id))
                {
                    // Confirmation dialog when removing previous applied report security
                    MessageBoxResult result = MessageBox.Show(ReportingResourceHelper.GetResourceString("RemoveSecurityConfirmation_Message"),
                        ReportingResourceHelper.GetResourceString("RemoveSecurityConfirmation_Title"), MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Cancel);
                    if (result != MessageBoxResult.Yes)
                    {
                        return false;
                    }
                }

                // Incompatible block context types block every save, including Save As; the user
                // sees the broken rule and false is returned before any changes are built.
                if (_composedReport.AreBlockContextTypesIncompatible)
                {
                    List<BrokenRule> brokenRules = new List<BrokenRule>();
                    brokenRules.Add(new BrokenRule(this._composedReport.Entity,
                    ComposedReportHelper.CreateIncompatibleAllowedContextTypesMessage(_composedReport.IncompatibleBlockNames)));
                    BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "Fusion_Reporting_Title");
                    return false;
                }

                List<ChangedEntity> changes = new List<ChangedEntity>();
                bool usesUnits = false;
                bool usesLocalization = false;
                bool hasSettings = _composedReport.HasDynamicMargins;
                bool hasCriSettings = false;
                // The template and the serialized composer model are both produced before any
                // dialog is shown, so a Save As cancelled afterwards still returns false with
                // nothing persisted.
                string templateString = ReportCompiler.CompileComposedReport(_composedReport);
                string composerModelString = _composedReport.Serialize();

                IEnumerable<ReportBlockInstance> blockInstances = ReportCompiler.EnumerateBlockInstances(_composedReport);
                HashSet<Guid> sharedSettingIds = new HashSet<Guid>();
                // The usage flags are OR-ed across all block instances, so the report is marked as
                // using units, localization, settings or CRIs as soon as any one block does. The
                // shared ids land in a set, so a setting shared by several blocks is counted once.
                foreach (ReportBlockInstance reportBlockInstance in blockInstances)
                {
                    BlockMetadata blockMetadata = reportBlockInstance.Metadata;
                    usesUnits |= blockMetadata.UsesUnits;
                    usesLocalization |= blockMetadata.UsesLocalization;
                    hasSettings |= blockMetadata.HasSettings;
                    hasCriSettings |= blockMetadata.HasCustomizableCris;

                    foreach (Guid sharedId in blockMetadata.SharedSettingIds)
                    {
                        _ = sharedSettingIds.Add(sharedId);
                    }
                }

                // Settings are built per allowed owner type: for each perspective, block-level
                // settings (plus the report's dynamic-margin settings under the empty-string key)
                // are gathered into the blocks dictionary, then merged with the report's shared
                // settings when any exist. A perspective with no block settings and no shared
                // settings gets no entry at all in the report dictionary.
                SortedDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> report = new SortedDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();
                Dictionary<string, ReportDefinitionSettings> blocks = new Dictionary<string, ReportDefinitionSettings>();
                foreach (ReportingSettingsOwnerType chosenPerspective in _composedReport.AllowedOwnerTypes)
                {
                    ReportDefinitionSettings sharedSettings = null;

                    // Shared settings are only looked up when at least one block declares a shared
                    // setting id or the report has dynamic margins; otherwise sharedSettings stays
                    // null and nothing shared is carried into the save.
                    if (sharedSettingIds.Count > 0 || _composedReport.HasDynamicMargins)
                    {
                        _ = _composedReport.ReportSettings.TryGetValue(chosenPerspective, out sharedSettings);
                    }

                    if (_composedReport.HasDynamicMargins && sharedSettings != null)
                    {
                        // Still need shared settings if they define report dynamic margins.
                        // Store under an empty-string key.
                        blocks[string.Empty] = sharedSettings.FilterLocalSettings(_composedReport.DynamicMargins.SettingNames);
                    }

                    // Only blocks that declare settings or customizable CRIs contribute, and only
                    // for perspectives they actually hold settings for. Entries are keyed by
                    // instance name, so two instances with the same name would overwrite each
                    // other here.
                    foreach (ReportBlockInstance reportBlockInstance in blockInstances)
                    {
                        if (reportBlockInstance.Metadata.HasCustomizableCris || reportBlockInstance.Metadata.HasSettings)
                        {
                            if (reportBlockInstance.BlockSettings.TryGetValue(chosenPerspective, out ReportDefinitionSettings priorBlockSettings))
                            {
                                blocks[reportBlockInstance.InstanceName] = priorBlockSettings;
                            }
                        }
                    }

                    // When blocks contributed settings, the shared ones are folded in through
                    // CombineWithShared using the collected shared ids; when no block did, only
                    // the shared settings matching those ids are kept. Either way the result is
                    // what CalculateChanges compares against stored settings further down.
                    if (blocks.Count > 0)
                    {
                        ReportDefinitionSettings nonSharedSettings = new ReportDefinitionSettings(blocks);

                        if (sharedSettings != null)
                        {
                            // Move all settings into the report-level definition before showing the UI.
                            nonSharedSettings = nonSharedSettings.CombineWithShared(sharedSettings, sharedSettingIds);
                        }

                        report[chosenPerspective] = nonSharedSettings;
                    }
                    else if (sharedSettings != null)
                    {
                        report[chosenPerspective] = sharedSettings.FilterSharedSettings(sharedSettingIds);
                    }

                    //Clear temporary dictionaries
                    blocks.Clear();
                }

                Guid reportId;

                if (saveAs)
                {
                    var entity = _composedReport.Entity;
                    var primaryContext = _composedReport.PrimaryContextType;
                    // A missing secondary context counts as Global when comparing with the
                    // primary. For example, primary Global with secondary null compares equal, so
                    // the secondary is stored as null.
                    DataContextType? secondaryContext = entity.SecondaryRequiredDataContextType ?? DataContextType.Global;
                    if (secondaryContext == primaryContext)
                    {
                        // Redundant with the primary context.
                        secondaryContext = null;
                    }

                    ReportDefinition newEntity = new ReportDefinition(
                        Guid.NewGuid(), entity.Name, entity.Description,
                        templateString, entity.SharedImageId, entity.BlockId, new System.Data.SqlTypes.SqlBinary(), null, // Will be obtained/set by Save As
                        primaryContext, secondaryContext,
                        null, true, // Digital signature any potentially unit-dependent rows will be resolved by caller before this point.
                        true, // Is composed.
                        usesUnits, usesLocalization, hasSettings, hasCriSettings,
                        false, // Requires Attention flag is implicitly cleared by the Save.
                        composerModelString, string.Empty);

                    if (entity.SharedImage != null)
                    {
                        newEntity.SharedImage = entity.SharedImage;
                    }

                    newEntity.MultiContext = entity.MultiContext;

                    SaveAsViewModel vm = new SaveAsViewModel(newEntity, currentCategories);
                    // The context can only be changed in the dialog when no block has already
                    // fixed it.
                    vm.CanSetContext = !_composedReport.IsContextSetByBlock;

                    SaveAsWindow newDlg = new SaveAsWindow
                    {
                        DataContext = vm
                    };
                    bool? dlgResult = newDlg.ShowDialog();
                    if (dlgResult != true)
                    {
                        return false;
                    }

                    // Categories picked in the Save As dialog replace the ones the report had, so
                    // the category update below works on the user's choice.
                    currentCategories = vm.Categories;

                    reportId = newEntity.Id;

                    changes.AddRange(ManagerBCHelper.GetChanges(null, newEntity, EntityCacheFactory.Instance.GetCache<ReportDefinition>()));

                    // From here on recentEntity is the new entity, so the category and settings
                    // changes are tied to the new id rather than the source report.
                    recentEntity = newEntity;
                }
                else
                {
                    var cloned = _composedReport.Entity.Clone() as ReportDefinition;
                    cloned.ComposerModel = composerModelString;
                    cloned.Template = templateString;
                    // Settings and CRI settings are cleared on the clone because they are written
                    // as separate entities through CalculateChanges below.
                    cloned.ReportSettings = null;
                    cloned.CustomReportItemSettings = null;
                    cloned.UsesUnits = usesUnits;
                    cloned.UsesLocalization = usesLocalization;
                    cloned.HasSettings = hasSettings;
                    cloned.HasCriSettings = hasCriSettings;

                    // The flag is raised when settings or CRI settings appear or disappear
                    // compared with the stored report, so callers know to reload the settings
                    // structure. It is never reset here, so once set it stays set for the rest of
                    // this view model's life.
                    if (recentEntity.HasSettings != cloned.HasSettings
                        || recentEntity.HasCriSettings != cloned.HasCriSettings)
                    {
                        this._areReportSettingsModified = true;
                    }

                    var primaryContext = _composedReport.PrimaryContextType;
                    // Unlike the Save As path, the clone's secondary context is only cleared when
                    // it matches the primary and is otherwise left as it is.
                    var secondaryContext = cloned.SecondaryRequiredDataContextType ?? DataContextType.Global;
                    if (secondaryContext == primaryContext)
                    {
                        cloned.SecondaryRequiredDataContextType = null; // Redundant with primary.
                    }

                    reportId = recentEntity.Id;

                    changes.AddRange(ManagerBCHelper.GetChanges(recentEntity, cloned, EntityCacheFactory.Instance.GetCache<ReportDefinition>()));
                }

                changes.AddRange(UpdateReportCategories(recentEntity, currentCategories, out ICollection<Guid> updatedCategoryIds));

                //Add changes for any settingsentities that were updated or added.
                changes.AddRange(ReportDefinitionSettingsHelper.CalculateChanges(recentEntity.Id, LoggedInUserHelper.UserId, SettingsTargetType.ReportDefinition, report));

                // The category, settings and entity changes may touch the same entity more than
                // once, so duplicates are removed before they are applied in a single call.
                ImportControlOptions.RemoveDuplicateChanges(changes);

                ICollection<BrokenRule> applyChangesBrokenRules = reportDefinitionManagerBC.UpdateChangesAndSecuredState(
                    changes.ToArray(), reportId, _composedReport.IsSecured);

                // A null or empty broken-rule result counts as success.
                if (applyChangesBrokenRules == null || applyChangesBrokenRules.Count < 1)
                {
                    // Only an in-place save refreshes the cached template under the existing id; a
                    // Save As entity has a new id and nothing cached yet.
                    if (!saveAs)
                    {
                        RDLParser.RefreshTemplate(_composedReport.Entity.Id, templateString);
                    }

                    // The saved entity is read back from the manager and cloned, so later edits in
                    // the composer do not change the stored instance.
                    ReportDefinition savedReport =
                        reportDefinitionManagerBC.Get(recentEntity.Id).Clone() as ReportDefinition;

                    _currentComposedReportDefinition = savedReport;

                    // Entity and IsModified are swapped inside a deferred-update scope so
                    // listeners only react once, after both are set.
                    using (_composedReport.DeferUpdates())
                    {
                        _composedReport.Entity = savedReport;
                        _composedReport.IsModified = false;

                        saved = true;
                    }

                    if (saveAs)
                    {
                        // Adds to the recent reports for reporting where appropriate.
                        ComposerBackstageViewModel.AddReportingRecentDocuments(_composedReport.Entity);

                        ReportingUpdateManager.OnReportingEntityCreated(this, _composedReport.Entity);
                    }
                    else
                    {
                        ReportingUpdateManager.OnReportingEntityUpdated(this, _composedReport.Entity);
                    }

                    WindowManager.Instance.RefreshSwitchWindowNames();

                    foreach (Guid updatedId in updatedCategoryIds)
                    {
                        ReportingUpdateManager.OnReportingEntityUpdated(this, typeof(ReportDefinitionCategory), updatedId);
                    }
                }
                else
                {
                    BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(applyChangesBrokenRules, "Fusion_Reporting_Title");
                }
            }

            return saved;
        }

        /// <summary>
        /// Verifies there aren't incompatible block contexts that need to be resolved.
        /// </summary>
        public void CheckComposedReportState()
        {
            if (_composedReport != null &&
                _composedReport.AreBlockContextTypesIncompatible)
            {
                MessageBox.Show(WindowHelper.GetActiveWindow(),
                    ComposedReportHelper.CreateIncompatibleAllowedContextTypesMessage(_composedReport.IncompatibleBlockNames),
                    ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Updates the page size.
        /// </summary>
        public void UpdatePageSize()
        {
            if (ReportOpen)
            {
                _composedReport.PageSize = ManagerBCMapper.Instance.
                    GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().
                    GetReportingPageSize(_composedReport.PhysicalPageWidth, _composedReport.PhysicalPageHeight);

                _composedReport.OnPropertyChanged(nameof(_composedReport.PageSize));
            }
        }
        /// <summary>
        /// Checks to see if frequently needed tool windows are open or not.
        /// Used to determine the state of ribbon icons that toggle open/closed windows.
        /// </summary>
        private void OnDockSiteWindowsChanged(object sender, DockingWindowsEventArgs e)
        {
            foreach (DockingWindow window in e.Windows)
            {
                NotifyViewTabOfWindowChange(window);
            }
        }

        /// <summary>
        /// Checks the window to see if a state change needs to be observed.
        /// </summary>
        /// <param name="window"></param>
        private void NotifyViewTabOfWindowChange(DockingWindow window)
        {
            if (window == _availableBlocksToolWindow)
            {
                ComposerViewTabViewModel.RequestInvalidateRequery(nameof(this.IsAvailableBlocksToolWindowOpen));
            }
            else if (window == _propertiesToolWindow)
            {
                ComposerViewTabViewModel.RequestInvalidateRequery(nameof(this.IsPropertiesToolWindowOpen));
            }
        }

        private void UpdateZoomState()
        {
            var zoomRate = CalculateZoomRate(_pageMode);
            // This writes the field directly instead of going through ZoomRate, so the fit mode is
            // kept instead of being switched to ZoomRate, and no scroll adjustment is made.
            if (zoomRate != _zoomRate)
            {
                _zoomRate = zoomRate;
                OnNonEntityPropertyChanged("ZoomRate");
            }

        }

        /// <summary>
        /// Method to be overridden for custom verification before closing the main window.  Note that this method should be
        /// overridden rather that the Closing event handled because there are several points where the forms can try to close
        /// and this allows centralized handling of any customization needed.  NOTE THIS IS NOT ACTUALLY USED FROM THE 
        /// View.MainWindow.CloseCommand_Executed due to the MVVM threading issue with showing a modal dialog from the WPF
        /// Closing event of the parent, which we cannot do the message box UI.  So care should be taken to only use/invoke this
        /// from the Closing event of the parent window.	
        /// </summary>
        /// <param name="allowCancel">Determines whether to allow cancel or not.</param>
        /// <returns>
        /// False if the close operation should be canceled, true if it is allowed to continue.
        /// </returns>
        internal override bool QueryClose(bool allowCancel)
        {
            bool result = true;
            if (ComposedReport != null && ComposedReport.IsModified)
            {
                string message = string.Format(ReportingResourceHelper.GetResourceString("DesignerMainWindow_CloseQuery"),
                    CurrentReportDefinition.Name);
                MessageBoxButton messageBoxButtons = allowCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo;
                MessageBoxResult response = MessageBox.Show(message, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                    messageBoxButtons, MessageBoxImage.Warning);
                if (response == MessageBoxResult.Cancel)
                {
                    result = false;
                }
                // Save and close
                else if (response == MessageBoxResult.Yes)
                {
                    // Yes only closes when the save actually succeeds; a failed or cancelled save
                    // keeps the window open.
                    result = Save(false);
                }
            }

            return result;
        }

        private void OnReportPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(_composedReport.Name):
                    OnNonEntityPropertyChanged(nameof(this.DynamicDocumentName));
                    break;

                case nameof(_composedReport.PageNumbering):
                    this._composerWorkspaceViewModel.RequestInvalidateRequery(e.PropertyName);
                    break;

                case nameof(_composedReport.PageCount):
                    this._composerWorkspaceViewModel.RequestInvalidateRequery(e.PropertyName);
                    this._composerHomeTabViewModel.RequestInvalidateRequery(e.PropertyName);
                    break;

                default:
                    break;
            }
        }

        private void CustomizeQuickAccessToolBarCommand_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            this.ComposerBackstageViewModel.ReportComposerOptionsCommand.Execute(OptionsWindowViewModel.InitialPage.CustomizeQat);
        }

        #endregion ViewModel Methods

        #region Saving Process Methods

        /// <summary>
        /// This method reconciles every category in the store against the chosen set. A category
        /// that is chosen but has no relation gets a new relation with sequence max+1 (for example,
        /// existing sequences 1, 4, 2 give 5). A category that has a relation but is not chosen
        /// loses it. Categories already in the right state produce no change. Each changed category
        /// id is returned through updates.
        /// </summary>
        private static List<ChangedEntity> UpdateReportCategories(
            ReportDefinition savedReport, ICollection<ReportDefinitionCategory> categories, out ICollection<Guid> updates)
        {
            updates = new HashSet<Guid>();
            List<ChangedEntity> changes = new List<ChangedEntity>();
            var reportId = savedReport.Id;
            HashSet<Guid> categoryIds = new HashSet<Guid>();
            foreach (ReportDefinitionCategory category in categories)
            {
                _ = categoryIds.Add(category.Id);
            }

            var cache = EntityCacheFactory.Instance.GetCache<ReportDefinitionCategory>();

            var reportDefCatMgr = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
            foreach (ReportDefinitionCategory category in reportDefCatMgr.GetAllItems())
            {
                var foundAssignedCategory = categoryIds.Contains(category.Id);
                ReportDefinitionCategoryRelation relation = null;
                var maxSequence = 0;
                // The scan only stops early when the report is both related and chosen; otherwise
                // it runs to the end so maxSequence covers every relation in the category.
                foreach (ReportDefinitionCategoryRelation relationBasic in category.ReportDefinitionCategoryRelations)
                {
                    maxSequence = Math.Max(relationBasic.Sequence, maxSequence);
                    if (relationBasic.ReportDefinitionId == reportId)
                    {

                        relation = relationBasic;
                        if (foundAssignedCategory)
                        {
                            break;
                        }
                    }
                }

                if (relation == null)
                {
                    if (foundAssignedCategory)
                    {
                        relation = new ReportDefinitionCategoryRelation(Guid.NewGuid(), savedReport.Id, maxSequence + 1, null, default);
                        relation.ReportDefinition = savedReport;
                        var cloned = category.Clone() as ReportDefinitionCategory;
                        cloned.GetEditableReportDefinitionCategoryRelations().Add(relation);
                        changes.AddRange(ManagerBCHelper.GetChanges(category, cloned, cache));
                        updates.Add(category.Id);
                    }
                }
                else
                {
                    if (!foundAssignedCategory)
                    {
                        var cloned = category.Clone() as ReportDefinitionCategory;
                        // The index is looked up on the original and removed from the clone, which
                        // relies on the clone keeping the relations in the same order.
                        var remove = category.GetEditableReportDefinitionCategoryRelations().IndexOf(relation);
                        if (remove > -1)
                        {
                            cloned.GetEditableReportDefinitionCategoryRelations().RemoveAt(remove);
                        }

                        changes.AddRange(ManagerBCHelper.GetChanges(category, cloned, cache));
                        updates.Add(category.Id);
                    }
                }
            }

            return changes;
        }

        #endregion

        internal override bool OpenReportDefinition(BaseEntity reportDef, IEnumerable<BaseEntity> initialCategories)
        {
            bool launchSuccess = false;

            if (reportDef is ReportDefinition rd)
            {
                Cursor prevCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;

                // A report that is not in the store yet is treated as new and gets default page
                // size and margins; a stored report is loaded from a clone so that edits do not
                // touch the incoming instance until it is saved.
                if (ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(rd.Id) == null)
                {
                    // Load a new report definition
                    CurrentReportDefinition = rd;
                    var composedReport = new ComposedReport(rd);
                    using (composedReport.DeferUpdates())
                    {
                        if (initialCategories != null)
                        {
                            foreach (var initCategory in initialCategories)
                            {
                                if (initCategory is ReportDefinitionCategory cat)
                                {
                                    composedReport.Categories.Add(cat);
                                }
                            }
                        }

                        var requiredPageSizeWidth = ReportComposerSettings.Instance.DefaultRequiredPageSizeWidth;
                        var requiredPageSizeHeight = ReportComposerSettings.Instance.DefaultRequiredPageSizeHeight;

                        ReportingRequiredPageSizeManagerBC pageSizeMgr =
                            ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>();

                        ReportingRequiredPageSize pageSize = pageSizeMgr.GetReportingPageSize(requiredPageSizeWidth, requiredPageSizeHeight);
                        if (pageSize != null && pageSize.Width.HasValue && pageSize.Height.HasValue)
                        {
                            string portraitWidth = ComposedReportHelper.FormatSizeValue(pageSize.Width.Value);
                            string portraitHeight = ComposedReportHelper.FormatSizeValue(pageSize.Height.Value);
                            // The page size table holds portrait dimensions, so landscape simply
                            // swaps width and height.
                            if (ReportComposerSettings.Instance.DefaultPortraitOrientation)
                            {
                                composedReport.UpdatePageSize(pageSize, portraitWidth, portraitHeight);
                            }
                            else
                            {
                                composedReport.UpdatePageSize(pageSize, portraitHeight, portraitWidth);
                            }
                        }
                        else
                        {
                            // The default page size was not found in the database, so fallback on this default.
                            composedReport.CustomPageWidth.NeutralSize = "210mm";
                            composedReport.CustomPageHeight.NeutralSize = "297mm";
                        }

                        composedReport.LeftPageMargin.NeutralSize = ReportComposerSettings.Instance.DefaultPageLeftMargin;
                        composedReport.TopPageMargin.NeutralSize = ReportComposerSettings.Instance.DefaultPageTopMargin;
                        composedReport.RightPageMargin.NeutralSize = ReportComposerSettings.Instance.DefaultPageRightMargin;
                        composedReport.BottomPageMargin.NeutralSize = ReportComposerSettings.Instance.DefaultPageBottomMargin;
                    }
                    ComposedReport = composedReport;
                }
                else
                {
                    // Load the incoming definition
                    ReportDefinition clone = rd.Clone() as ReportDefinition;
                    CurrentReportDefinition = clone;
                    ComposedReport = new ComposedReport(clone);
                    if (ComposedReport.HasErrorBlocks)
                    {
                        var blockNames = new List<string>();
                        foreach (Guid blockId in ComposedReport.ErrorBlockIds)
                        {
                            var blockMetadata = ReportBlockCache.Instance.Get(blockId);
                            blockNames.Add(blockMetadata.BlockEntity.Name);
                        }

                        _ = MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString(
                            blockNames.Count > 1 ? "ComposerMainWindow_MultipleBlockErrorsFound" : "ComposerMainWindow_SingleBlockErrorsFound"),
                            string.Join(", ", blockNames)), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    ComposerBackstageViewModel.AddReportingRecentDocuments(rd);
                }

                // The cursor is only restored on normal completion; if an exception is thrown
                // above, the wait cursor stays in place.
                Mouse.OverrideCursor = prevCursor;
                launchSuccess = true;
            }

            return launchSuccess;
        }

        internal override void CloseReportDefinition()
        {
            if (QueryClose(true))
            {
                ComposedReport = null;
                CurrentReportDefinition = null;
            }
        }

        private bool CanEditBlock(object parameter)
        {
            bool result;
            if (parameter is ReportBlock rb)
            {
                result = true;
            }
            else if (parameter is ReportBlockInstance inst)
            {
                result = inst.Metadata?.BlockEntity != null;
            }
            else
            {
                result = false;
            }
            return result;
        }

        private void EditBlock(object parameter)
        {
            ReportBlock blockEntity = null;
            if (parameter is ReportBlock rb)
            {
                blockEntity = rb;
            }
            else if (parameter is ReportBlockInstance inst)
            {
                blockEntity = inst.Metadata?.BlockEntity;
            }

            if (blockEntity != null)
            {
                WindowManager.Instance.CreateWindow(blockEntity, this, true);
            }
        }

        internal void ApplySettings()
        {
            //Update the QuickAccessToolBarLocation that may have migrated enough to be undefined
            if (LormeNix.Reporting.Helper.ReportComposerSettings.Instance.QatLocation == QuickAccessToolBarLocation.None)
            {
                LormeNix.Reporting.Helper.ReportComposerSettings.Instance.QatLocation = QuickAccessToolBarLocation.Above;
            }

            this.MainRibbon.QuickAccessToolBarLocation = LormeNix.Reporting.Helper.ReportComposerSettings.Instance.QatLocation;
        }
    }
}
