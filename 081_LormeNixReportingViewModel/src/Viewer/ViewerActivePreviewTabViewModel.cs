using LormeNix.Reporting.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.Resources;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// View model for the active preview ribbon tab; it owns the page number the user is editing
    /// and the commands that switch the active preview into text, image or item data mode and
    /// accept or reject the result.
    /// </summary>
    public class ViewerActivePreviewTabViewModel : BaseViewModel
    {
        #region Fields

        private ViewerMainViewModel _viewerMainViewModel;
        /// <summary>
        /// Starts at 1 so a first page is shown before the main view model supplies a value through
        /// SetInitialPageNumber.
        /// </summary>
        private int _initialPageNumber = 1;
        private bool _isPageNumberChanged;

        #endregion Fields

        public ViewerActivePreviewTabViewModel(ViewerMainViewModel viewerMainViewModel)
        {
            _viewerMainViewModel = viewerMainViewModel;

            // Create the view/edit text command and hook it up to the method that brings the view/edit text members
            // into the ribbon and switches active preview type to Text.
            this.ShowEditableTextsCommand = new DelegateCommand(ShowEditableText, CanExecuteShowEditableText);

            // Create the view/edit images command and hook it up to the method that brings the view/edit images members
            // into the ribbon and switches active preview type to Images.
            this.ShowEditableImagesCommand = new DelegateCommand(ShowEditableImages, CanExecuteShowEditableImages);

            // Create the view/edit text members Reset Page Changes command and hook it up to the method that
            // resets changes made on the current viewer tab page.
            this.ResetPageTextChangesCommand = new DelegateCommand(ResetPageTextChanges, CanExecuteResetPageTextChanges);

            // Create the view/edit text members Remove All Changes command and hook it up to the method that
            // resets changes made on the entire document at the Viewer Tab level.
            this.RemoveAllTextChangesCommand = new DelegateCommand(RemoveAllTextChanges, CanExecuteRemoveAllTextChanges);

            // Create the designer data members Show Item Data command and hook it up to the method that
            // shows and hides the designer data members.
            this.ShowItemDataCommand = new DelegateCommand(ToggleShowItemData, CanExecuteToggleShowItemData);

            // Create the edit text/images members Accept command and hook it up to the method that
            // commits the changes made in the active preview.
            this.AcceptChangesCommand = new DelegateCommand(AcceptChanges, CanExecuteAcceptOrReject);

            // Create the edit text/images members Reject command and hook it up to the method that
            // discards the changes made in the active preview.
            this.RejectChangesCommand = new DelegateCommand(RejectChanges, CanExecuteAcceptOrReject);
        }

        #region Public Properties

        public ViewerMainViewModel ViewerMainViewModel
        {
            get { return _viewerMainViewModel; }
        }

        /// <summary>
        /// Changing the value through this setter marks the page number as changed, which enables
        /// Accept and Reject and disables Show Item Data until the change is accepted or rejected.
        /// </summary>
        public int InitialPageNumber
        {
            get => _initialPageNumber;
            set
            {
                // Setting the same number again does not raise the change flag, so reselecting the
                // current page leaves Accept and Reject disabled.
                if (_initialPageNumber != value)
                {
                    _initialPageNumber = value;
                    this.IsPageNumberChanged = true;
                    this.OnNonEntityPropertyChanged(nameof(this.InitialPageNumber));
                }
            }
        }

        public bool IsPageNumberChanged
        {
            get => _isPageNumberChanged;
            set
            {
                if (_isPageNumberChanged != value)
                {
                    _isPageNumberChanged = value;
                    this.OnNonEntityPropertyChanged(nameof(this.IsPageNumberChanged));
                }
            }
        }

        public bool PreviewingDesignerReport
        {
            get { return ViewerMainViewModel.PreviewingDesignerReport; }
        }

        #region Backstage Commands

        public ICommand ShowEditableTextsCommand { get; private set; }

        public ICommand ResetPageTextChangesCommand { get; private set; }

        public ICommand RemoveAllTextChangesCommand { get; private set; }

        public ICommand ShowEditableImagesCommand { get; private set; }

        public ICommand AcceptChangesCommand { get; private set; }

        public ICommand RejectChangesCommand { get; private set; }

        public ICommand ShowItemDataCommand { get; private set; }

        #endregion Backstage Commands

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Raises a property change for the given name so that bound command states are queried
        /// again.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            OnNonEntityPropertyChanged(propertyName);
        }

        /// <summary>
        /// Loads a page number without marking it as changed; use this, not the setter, when the
        /// value comes from the main view model rather than the user.
        /// </summary>
        internal void SetInitialPageNumber(int initialPageNumber)
        {
            _initialPageNumber = initialPageNumber;
            OnNonEntityPropertyChanged(nameof(InitialPageNumber));
        }

        #endregion Public Methods

        #region Protected Methods

        public override void ShowErrorMessages(IList<BrokenRule> brokenRules)
        {
            BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "InputParameter_ValidationFailed");
        }

        #endregion Protected Methods

        /// <summary>
        /// Editing texts is only offered in a scan or report preview when no other preview mode is
        /// active.
        /// </summary>
        private bool CanExecuteShowEditableText(object parameter)
        {
            return  (ViewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.ScanForIssues || ViewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.Report) &&
                    (ViewerMainViewModel.ActivePreviewMode == ActivePreviewType.None) &&
                    ViewerMainViewModel.ActivePreviewViewModel.CanEditText;
        }

        private void ShowEditableText(object parameter)
        {
            this.ViewerMainViewModel.ActivePreviewMode = ActivePreviewType.Text;
        }

        /// <summary>
        /// Reads the mode from the active preview view model, whereas the text check reads
        /// ViewerMainViewModel.ActivePreviewMode.
        /// </summary>
        private bool CanExecuteShowEditableImages(object parameter)
        {
            ActivePreviewViewModel activePreviewViewModel = this._viewerMainViewModel.ActivePreviewViewModel;
            return  (this._viewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.ScanForIssues || this._viewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.Report) &&
                    (activePreviewViewModel.Mode == ActivePreviewType.None) &&
                    activePreviewViewModel.CanEditImages;
        }

        private void ShowEditableImages(object parameter)
        {
            this._viewerMainViewModel.ActivePreviewMode = ActivePreviewType.Images;
        }

        /// <summary>
        /// Page resets only apply while text editing is the active preview mode.
        /// </summary>
        private bool CanExecuteResetPageTextChanges(object parameter)
        {
            ActivePreviewViewModel activePreviewViewModel = this._viewerMainViewModel.ActivePreviewViewModel;
            return  (this._viewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.ScanForIssues ||
                    this._viewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.Report  ) &&
                    activePreviewViewModel.Mode == ActivePreviewType.Text;
        }

        private void ResetPageTextChanges(object parameter)
        {
            this._viewerMainViewModel.ActivePreviewViewModel.ResetCurrentPageTextChanges();
        }

        private bool CanExecuteRemoveAllTextChanges(object parameter)
        {
            ActivePreviewViewModel activePreviewViewModel = this._viewerMainViewModel.ActivePreviewViewModel;
            return  (this._viewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.ScanForIssues ||
                     this._viewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.Report ) &&
                    activePreviewViewModel.Mode == ActivePreviewType.Text;
        }
        private void RemoveAllTextChanges(object parameter)
        {
            this._viewerMainViewModel.ActivePreviewViewModel.RemoveAllTextChanges();
        }

        /// <summary>
        /// Besides returning the enabled state, this syncs the ribbon toggle's checked state to
        /// whether design mode is active.
        /// </summary>
        private bool CanExecuteToggleShowItemData(object parameter)
        {
            ActivePreviewViewModel activePreviewViewModel = this._viewerMainViewModel.ActivePreviewViewModel;

            ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter checkableCommandParameter = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter; 
            if(checkableCommandParameter != null)
            {
                checkableCommandParameter.IsChecked = activePreviewViewModel.Mode ==  ActivePreviewType.Design; //provide the given status for the button
                // Marking the parameter handled keeps the ribbon from flipping the checked state
                // itself, so the button always mirrors the mode.
                checkableCommandParameter.Handled = true; //call to prevent the application from updating the checked status as toggle button is clicked 
            }

            // Item data can be turned on from no mode or turned off from design mode, but not
            // while a page number change is pending.
            return (this._viewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.ScanForIssues || this._viewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.Report) &&
                   (activePreviewViewModel.Mode == ActivePreviewType.None || activePreviewViewModel.Mode == ActivePreviewType.Design) &&
                   !this.IsPageNumberChanged && activePreviewViewModel.CanShowItemData;
        }
        /// <summary>
        /// Toggles between design mode and no mode; any other mode is replaced by design mode,
        /// though CanExecute only allows None or Design.
        /// </summary>
        private void ToggleShowItemData(object parameter)
        {
            ActivePreviewViewModel activePreviewViewModel = this._viewerMainViewModel.ActivePreviewViewModel;
            if(activePreviewViewModel.Mode == ActivePreviewType.Design)
            {
                activePreviewViewModel.Mode = ActivePreviewType.None; 
                return;
            }

            activePreviewViewModel.Mode = ActivePreviewType.Design;
        }

        /// <summary>
        /// Accept and Reject share this check; they are enabled for a pending text or image edit or
        /// a pending page number change, but not for design mode alone, and never while a process
        /// is busy.
        /// </summary>
        private bool CanExecuteAcceptOrReject(object parameter)
        {
            if (this.ViewerMainViewModel.IsInProcessBusy)
            {
                return false;
            }

            bool isPreview  = (ViewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.ScanForIssues || ViewerMainViewModel.ViewWhatState == View.Enumerations.ViewWhat.Report);
            bool isEditTextOrImagesOrItemDataPreview = (ViewerMainViewModel.ActivePreviewMode != ActivePreviewType.None && ViewerMainViewModel.ActivePreviewMode != ActivePreviewType.Design) || this.IsPageNumberChanged;
            return isPreview && isEditTextOrImagesOrItemDataPreview;
        }

        /// <summary>
        /// The page number is copied to the main view model before committing, so it is kept even
        /// when CommitCurrentChanges returns false and the preview stays open.
        /// </summary>
        private void AcceptChanges(object parameter)
        {
            this.IsPageNumberChanged = false;
            this._viewerMainViewModel.InitialPageNumber = this.InitialPageNumber;
            // Only a successful commit refreshes the output context and leaves edit mode; on
            // failure the preview keeps its current mode.
            if (this._viewerMainViewModel.ActivePreviewViewModel.CommitCurrentChanges())
            {
                this._viewerMainViewModel.ContextSelectionManager.RefreshParameterOutputContext();
                FinishAcceptOrReject();
            }
        }
        /// <summary>
        /// The main view model's page number is restored first, which sets the change flag, so the
        /// flag is cleared afterwards; swapping these two lines would leave it set.
        /// </summary>
        private void RejectChanges(object parameter)
        {
            this.InitialPageNumber = this._viewerMainViewModel.InitialPageNumber;
            this.IsPageNumberChanged = false;
            this._viewerMainViewModel.ActivePreviewViewModel.DiscardChanges();
            FinishAcceptOrReject();
        }

        /// <summary>
        /// Shared tail of accept and reject: returns to the preview ribbon tab, redisplays the
        /// current page, and announces the mode change so bound controls update.
        /// </summary>
        private void FinishAcceptOrReject()
        {
            this._viewerMainViewModel.SelectActivePreviewRibbonTab();
            // The thumbnail index is read before SetCurrentView so the same page stays visible
            // rather than the first page.
            int currentViewPageIndex = this._viewerMainViewModel.CurrentPageThumbnailIndex;
            this._viewerMainViewModel.SetCurrentView(currentViewPageIndex); // Call SetCurrentView method to reset the preview page, instead of displaying everytime the first page. 
            this.OnNonEntityPropertyChanged("ActivePreviewMode"); 
        }
    }
}
