using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Commands;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Infrastructure.ManagerBC;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// View model for the live preview page of the tab control.
    /// </summary>
    public class DesignerLivePreviewTabViewModel : BaseViewModel
    {
        #region Cache

        private DesignerMainViewModel _designerMainViewModel;
        private LivePreviewManager _livePreviewManager;

        private BitmapImage _deliveryTargetPrinterImage;

        private ListCollectionView _outputLanguages;
        private ListCollectionView _outputUnitsSets;

        #endregion


        #region Properties

        /// <summary>
        /// Gets the main designer view model.
        /// </summary>
        public DesignerMainViewModel DesignerMainViewModel { get { return _designerMainViewModel; } }

        /// <summary>
        /// Gets or sets the preview manager for this window.
        /// </summary>
        public LivePreviewManager LivePreviewManager
        {
            get { return _livePreviewManager; }
            set
            {
                if (_livePreviewManager != value)
                {
                    _livePreviewManager = value;
                    // LastPage is derived from the manager's page list, so bindings are told it
                    // changed whenever the manager is swapped.
                    OnNonEntityPropertyChanged("LivePreviewManager");
                    OnNonEntityPropertyChanged("LastPage");
                }
            }
        }

        /// <summary>
        /// Gets the number of pages of the preview.
        /// </summary>
        public int LastPage { get { return (LivePreviewManager?.Pages?.Count) ?? 0; } }

        /// <summary>
        /// Gets the BitmapImage image for the delivery target type printer.
        /// </summary>
        public BitmapImage DeliveryTargetTypeImage { get { return _deliveryTargetPrinterImage; } }

        /// <summary>
        /// Gets the collection of outputLanguages.
        /// </summary>
        public ListCollectionView OutputLanguages
        {
            get { return _outputLanguages; }
        }

        /// <summary>
        /// Gets the collection of output unit sets.
        /// </summary>
        public ListCollectionView OutputUnitsSets
        {
            get { return _outputUnitsSets; }
        }

        #endregion


        #region Commands

        /// <summary>
        /// Gets the open primary context edit dialog command.
        /// </summary>
        public ICommand SelectPrimaryContextCommand { get; private set; }

        /// <summary>
        /// Gets the open secondary context edit dialog command.
        /// </summary>
        public ICommand SelectSecondaryContextCommand { get; private set; }

        /// <summary>
        /// Gets the open parameter input dialog command.
        /// </summary>
        public ICommand ParameterInputCommand { get; private set; }

        public ICommand FirstPageCommand { get; private set; }
        public ICommand LastPageCommand { get; private set; }
        public ICommand NextPageCommand { get; private set; }
        public ICommand PreviousPageCommand { get; private set; }

        /// <summary>
        /// Gets the select language command.
        /// </summary>
        public ICommand SelectLanguageCommand { get; private set; }

        /// <summary>
        /// Gets the set units command.
        /// </summary>
        public ICommand SelectUnitsSetCommand { get; private set; }

        /// <summary>
        /// Gets the open translation editor command.
        /// </summary>
        public ICommand EditTranslationsCommand { get; private set; }

        /// <summary>
        /// Gets the open settings editor command.
        /// </summary>
        public ICommand EditSettingsCommand { get; private set; }

        /// <summary>
        /// Gets the close delivery preview command.
        /// </summary>
        public ICommand CloseLivePreviewCommand { get; private set; }

        #endregion


        /// <summary>
        /// The main view model must be non-null here because its ribbon and commands are read
        /// during construction.
        /// </summary>
        public DesignerLivePreviewTabViewModel(DesignerMainViewModel designerMainViewModel)
            : base()
        {
            // Store property values.
            _designerMainViewModel = designerMainViewModel;
            
            // Commands.
            SelectPrimaryContextCommand = new DelegateCommand(SelectPrimaryContext, CanSelectPrimaryContext);
            SelectSecondaryContextCommand = new DelegateCommand(SelectSecondaryContext, CanSelectSecondaryContext);
            ParameterInputCommand = new DelegateCommand(InputParameters, CanInputParameters);
            FirstPageCommand = new DelegateCommand(GoToFirstPage, CanGoToFirstPage);
            LastPageCommand = new DelegateCommand(GoToLastPage, CanGoToLastPage);
            NextPageCommand = new DelegateCommand(GoToNextPage, CanGoToNextPage);
            PreviousPageCommand = new DelegateCommand(GoToPreviousPage, CanGoToPreviousPage);
            SelectLanguageCommand = new DelegateCommand(SelectLanguage, CanSelectLanguage);
            SelectUnitsSetCommand = new DelegateCommand(SelectUnitsSet, CanSelectUnitsSet);
            EditTranslationsCommand = new DesignerMainViewModel.ReportTranslationEditorCmd(DesignerMainViewModel);
            EditSettingsCommand = new DesignerMainViewModel.SettingsEditorCmd(DesignerMainViewModel);
            CloseLivePreviewCommand = new DelegateCommand(CloseLivePreview);

            // Retrieve the printer target type image.
            _deliveryTargetPrinterImage = DesignerMainViewModel.MainRibbon.TryFindResource(ResourceKeys.TargetTypePrinterImage16Key) as BitmapImage;

            // Retrieve the lists that need to be filtered / sorted / grouped.
            _outputUnitsSets = ViewModelHelper.GetAvailableOutputUnits(false);
            // Both views are built once per tab, so units or languages added later do not appear
            // until a new tab view model is created.
            _outputLanguages = ViewModelHelper.GetAvailableOutputLanguages(false, true);
        }

        #region Helpers

        /// <summary>
        /// Retrieves the available output units.
        /// </summary>
        /// <param name="allowInheritTargetType">True if inherit target type is allowed, otherwise false</param>
        /// <returns>A list collection view of ReportingUnitSet</returns>
        private static ListCollectionView GetAvailableOutputUnits(bool allowInheritTargetType)
        {
            // Get the spools that aren't inheriting target type.
            List<ReportingUnitSet> units = new List<ReportingUnitSet>();
            // Removal below stops after the first inherit item, so any further inherit item in the
            // list is kept.
            units.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>().GetReportingUnitSets());
            if (!allowInheritTargetType)
            {
                for (int i = 0; i < units.Count; i++)
                {
                    if (ReportingUnitSetBC.IsInheritItem(units[i]))
                    {
                        units.RemoveAt(i);
                        break;
                    }
                }
            }

            ListCollectionView unitsView = new ListCollectionView(units);
            // Only active entities are shown, sorted by display name.
            unitsView.Filter = LormeNixOwnershipHelper.IsEntityActive;
            unitsView.SortDescriptions.Add(new System.ComponentModel.SortDescription("DisplayName", System.ComponentModel.ListSortDirection.Ascending));
            return unitsView;
        }

        #endregion


        #region Command Processing

        /// <summary>
        /// Determines if the primary context can be selected.
        /// </summary>
        private bool CanSelectPrimaryContext(object parameter)
        {
            // The primary context cannot be picked when the inferred primary type is Var.
            return DesignerMainViewModel.ReportOpen &&
                DesignerMainViewModel.LivePreviewManager != null &&
                DesignerMainViewModel.LivePreviewManager.CurrentRuntimeRequirements.InferredPrimaryContextType != DataContextType.Var;
        }

        /// <summary>
        /// Selects the primary context.
        /// </summary>
        private void SelectPrimaryContext(object parameter)
        {
            DesignerMainViewModel.LivePreviewManager.EditPrimaryContextSelection();
        }

        /// <summary>
        /// Determines if the secondary context can be selected.
        /// </summary>
        private bool CanSelectSecondaryContext(object parameter)
        {
            return DesignerMainViewModel.ReportOpen &&
                DesignerMainViewModel.LivePreviewManager != null &&
                DesignerMainViewModel.LivePreviewManager.CurrentRuntimeRequirements.HasSecondaryContext;
        }

        /// <summary>
        /// Selects the secondary context.
        /// </summary>
        private void SelectSecondaryContext(object parameter)
        {
            DesignerMainViewModel.LivePreviewManager.EditSecondaryContextSelection();
        }

        /// <summary>
        /// Determines if input parameters can be executed.
        /// </summary>
        private bool CanInputParameters(object parameter)
        {
            return DesignerMainViewModel.ReportOpen &&
                DesignerMainViewModel.LivePreviewManager != null &&
                DesignerMainViewModel.LivePreviewManager.CurrentScheme.DeliveryDefinition.NeedsParameters;
        }

        /// <summary>
        /// Inputs the parameters.
        /// </summary>
        private void InputParameters(object parameter)
        {
            // The preview is refreshed only when the parameter dialog reports a change.
            if (DesignerMainViewModel.LivePreviewManager.EditParameterContext())
            {
                DesignerMainViewModel.RefreshLivePreview();
            }
        }

        /// <summary>
        /// Determines if can go to first page.
        /// </summary>
        private bool CanGoToFirstPage(object parameter)
        {
            // Each page command forwards to the preview surface, and is disabled whenever any link
            // in the chain is still null.
            return DesignerMainViewModel?.LivePreviewViewModel?.LivePreviewSurfaceViewModel?.FirstPageCommand.CanExecute(null) == true;
        }

        /// <summary>
        /// Goes to first page.
        /// </summary>
        private void GoToFirstPage(object parameter)
        {
            DesignerMainViewModel.LivePreviewViewModel.LivePreviewSurfaceViewModel.FirstPageCommand.Execute(null);
        }

        /// <summary>
        /// Determines if can go to last page.
        /// </summary>
        private bool CanGoToLastPage(object parameter)
        {
            return DesignerMainViewModel?.LivePreviewViewModel?.LivePreviewSurfaceViewModel?.LastPageCommand.CanExecute(null) == true;
        }

        /// <summary>
        /// Goes to last page.
        /// </summary>
        private void GoToLastPage(object parameter)
        {
            DesignerMainViewModel.LivePreviewViewModel.LivePreviewSurfaceViewModel.LastPageCommand.Execute(null);
        }

        /// <summary>
        /// Determines if can go to next page.
        /// </summary>
        private bool CanGoToNextPage(object parameter)
        {
            return DesignerMainViewModel?.LivePreviewViewModel?.LivePreviewSurfaceViewModel?.NextPageCommand.CanExecute(null) == true;
        }

        /// <summary>
        /// Goes to next page.
        /// </summary>
        private void GoToNextPage(object parameter)
        {
            DesignerMainViewModel.LivePreviewViewModel.LivePreviewSurfaceViewModel.NextPageCommand.Execute(null);
        }

        /// <summary>
        /// Determines if can go to previous page.
        /// </summary>
        private bool CanGoToPreviousPage(object parameter)
        {
            return DesignerMainViewModel?.LivePreviewViewModel?.LivePreviewSurfaceViewModel?.PreviousPageCommand.CanExecute(null) == true;
        }

        /// <summary>
        /// Goes to previous page.
        /// </summary>
        private void GoToPreviousPage(object parameter)
        {
            DesignerMainViewModel.LivePreviewViewModel.LivePreviewSurfaceViewModel.PreviousPageCommand.Execute(null);
        }

        /// <summary>
        /// Determines if can select a language.
        /// </summary>
        private bool CanSelectLanguage(object parameter)
        {
            if (DesignerMainViewModel.ReportOpen)
            {
                // Language choice is only offered when a report is open and the current preview
                // uses localization.
                return LivePreviewManager?.UsesLocalization == true;
            }
            return false;
        }

        /// <summary>
        /// Selects language.
        /// </summary>
        private void SelectLanguage(object parameter)
        {
            // A refresh is skipped when the chosen language already matches the delivery
            // definition.
            if (LivePreviewManager.CurrentLanguage != LivePreviewManager.CurrentScheme.DeliveryDefinition.Language)
            {
                DesignerMainViewModel.RefreshLivePreview();
            }
        }

        /// <summary>
        /// Determines if can select units set.
        /// </summary>
        private bool CanSelectUnitsSet(object parameter)
        {
            if (DesignerMainViewModel.ReportOpen)
            {
                return LivePreviewManager?.UsesUnits == true;
            }
            return false;
        }

        /// <summary>
        /// Selects units set.
        /// </summary>
        private void SelectUnitsSet(object parameter)
        {
            if (LivePreviewManager.CurrentUnitsSet != LivePreviewManager.CurrentScheme.DeliveryDefinition.Unit)
            {
                // The context-specific unit set needs a full rebuild of the live preview, not just
                // a refresh, so the flag is set before refreshing.
                if (LivePreviewManager.CurrentUnitsSet.Id == ReportingUnitSetBC.ContextSpecificId)
                {
                    DesignerMainViewModel.DesignReport.LivePreviewRebuildNeeded = true;
                }

                DesignerMainViewModel.RefreshLivePreview();
            }
        }

        /// <summary>
        /// Closes Live Preview.
        /// </summary>
        private void CloseLivePreview(object parameter)
        {
            // Closing the preview switches the designer back to design mode.
            DesignerMainViewModel.SetDesignerMode(DesignerMode.Design);
        }

        /// <summary>
        /// Raises PropertyChanged for the given name so that bindings and command states depending
        /// on it are re-read.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        #endregion
    }
}
