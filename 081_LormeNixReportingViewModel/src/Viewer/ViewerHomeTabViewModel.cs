/*
 * Backs the viewer's home ribbon tab. It holds little state of its own and forwards most
 * properties and commands to the shared ViewerMainViewModel. The page index and view-what state
 * are read and written through the main view model, while SetDeliveryDetails fills the delivery
 * summary text and image. Each ribbon command pairs an action with a CanExecute that also sets the
 * check state of checkable ribbon parameters, so toggle buttons reflect the current mode.
 * RequestInvalidateRequery makes WPF re-evaluate those CanExecute methods after state changes
 * elsewhere.
 */
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using System.IO;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.Viewer;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class ViewerHomeTabViewModel : BaseViewModel
    {
        /// <summary>
        /// Supplied by the constructor and used by almost every member, so it must not be null.
        /// </summary>
        private ViewerMainViewModel _viewerMainViewModel;
        private string _shortDeliveryText;
        private BitmapImage _deliveryTargetTypeImage;

        public ViewerMainViewModel ViewerMainViewModel => _viewerMainViewModel;

        public string ShortDeliveryText
        {
            get { return _shortDeliveryText; }
            set
            {
                if (_shortDeliveryText != value)
                {
                    _shortDeliveryText = value;
                    OnPropertyChanged("ShortDeliveryText");
                }
            }
        }

        public BitmapImage DeliveryTargetTypeImage
        {
            get { return this._deliveryTargetTypeImage; }
            set
            {
                if (this._deliveryTargetTypeImage != value)
                {
                    this._deliveryTargetTypeImage = value;
                    this.OnPropertyChanged("DeliveryTargetTypeImage");
                }
            }
        }

        public int CurrentPageThumbnailIndex
        {
            get
            {
                return _viewerMainViewModel.CurrentPageThumbnailIndex;
            }
            set
            {
                // The index is clamped into the page range before it is stored: with 10 pages, -3
                // becomes 0 and 12 becomes 9.
                if (value < 0)
                {
                    value = 0;
                }
                else if (value >= _viewerMainViewModel.TotalNumberOfPages)
                {
                    value = _viewerMainViewModel.TotalNumberOfPages - 1;
                }
                // A notification is raised only when the clamped value differs from the main view
                // model's current index.
                if (_viewerMainViewModel.CurrentPageThumbnailIndex != value)
                {
                    _viewerMainViewModel.CurrentPageThumbnailIndex = value;
                    OnNonEntityPropertyChanged("CurrentPageThumbnailIndex");
                }
            }
        }

        //For the moment the spread here doesn't respect the chevrons, so can return 1, 2 or 3 depending on the
        //xml and report selections
        public ViewWhat ViewWhatState
        {
            get => _viewerMainViewModel.ViewWhatState;
            set
            {
                if (_viewerMainViewModel.ViewWhatState != value)
                {
                    _viewerMainViewModel.ViewWhatState = value;
                    OnNonEntityPropertyChanged("ViewWhatState");
                }
            }
        }

        /// <summary>
        /// Computed on every read; RequestInvalidateRequery raises its change notification so
        /// bindings re-read it.
        /// </summary>
        public bool HasMultiContextSelection => this.ViewerMainViewModel.ShowContextStepButtons();

        public ICommand ActualSizeCommand { get; private set; }
        public ICommand FitWidthCommand { get; private set; }
        public ICommand FitPageCommand { get; private set; }
        public ICommand ShowDeliveryPanelCommand { get; private set; }
        public ICommand ShrinkPageToFitCommand { get; private set; }
        public ICommand EnableFindCommand { get; private set; }

        /// <summary>
        /// The close button reuses the main view model's command rather than defining its own.
        /// </summary>
        public ICommand CloseViewerCommand => this.ViewerMainViewModel.ExitApplicationOrCloseViewerCommand;

        public ViewerHomeTabViewModel(ViewerMainViewModel viewerMainViewModel)
        {
            _viewerMainViewModel = viewerMainViewModel;
            // Each command is paired with a CanExecute that both enables it and, for checkable
            // ribbon buttons, sets their checked state.
            ActualSizeCommand = new DelegateCommand(SetActualSize, CanExecuteActualSize);
            FitWidthCommand = new DelegateCommand(SetFitWidth, CanExecuteFitWidth);
            FitPageCommand = new DelegateCommand(SetFitPage, CanExecuteFitPage);
            ShowDeliveryPanelCommand = new DelegateCommand(ToggleDeliveryPanel, CanExecuteShowDeliveryPanel);
            ShrinkPageToFitCommand = new DelegateCommand(ToggleShrinkToFit, CanExecuteShrinkToFit);
            EnableFindCommand = new DelegateCommand(ToggleFindMode, CanExecuteFind);
        }

        internal void SetDeliveryDetails(DeliveryDefinition deliveryDefinition)
        {
            // The image is set before the null check, so a null definition still updates it with
            // whatever the main view model returns for null.
            DeliveryTargetTypeImage = _viewerMainViewModel.GetDeliveryTargetImage(deliveryDefinition);

            if (deliveryDefinition == null)
            {
                ShortDeliveryText = "";
                return;
            }

            // Printer targets have no address; their display text names the printer.
            if (deliveryDefinition.TargetType == TargetType.EmailAttach || deliveryDefinition.TargetType == TargetType.Printer)
            {
                ShortDeliveryText = deliveryDefinition.DisplayText;
            }
            else if (deliveryDefinition.TargetType == TargetType.File)
            {
                var text = deliveryDefinition.DisplayText;
                // Only the file name part is shown: "C:\Out\report.pdf" becomes "report.pdf".
                ShortDeliveryText = Path.GetFileName(text);
            }
            else
            {
                // Any other target type (the e-mail ones) is formatted from the DeliverToFormat
                // resource using EmailTo, not DisplayText.
                ShortDeliveryText = string.Format(ReportingResourceHelper.GetResourceString("DeliverToFormat"), deliveryDefinition.EmailTo);
            }
        }

        /// <summary>
        /// Raises the given property, then HasMultiContextSelection, then asks WPF to requery every
        /// command's CanExecute.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            //Property changed requerys all of the relevant commands
            this.OnPropertyChanged(propertyName);
            //This fires to update the buttons in the new Chevrons group box
            this.OnNonEntityPropertyChanged("HasMultiContextSelection");

            //Better but many other places call this to requery, so just called directly
            CommandManager.InvalidateRequerySuggested();
        }

        private bool CanExecuteActualSize(object parameter)
        {
            // Checkable ribbon parameters are marked handled and checked when PageMode is
            // ActualSize; the button is enabled whenever PreviewViewChecked is true.
            var checkable = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
            if (checkable != null)
            {
                checkable.Handled = true;
                checkable.IsChecked = new bool?(this.ViewerMainViewModel.PageMode == PageMode.ActualSize);
            }

            return this.ViewerMainViewModel.PreviewViewChecked;
        }

        private void SetActualSize(object parameter)
        {
            this.ViewerMainViewModel.PageMode = PageMode.ActualSize;
        }

        private bool CanExecuteFitWidth(object parameter)
        {
            var checkable = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;

            // A single non-paged preview forces the button unchecked and disabled whatever
            // PageMode is; a null PreviewViewModel counts as false and falls through to the normal
            // path.
            if (this.ViewerMainViewModel.PreviewViewModel?.IsSingleNonPagedPreview ?? false)
            {
                if (checkable != null)
                {
                    checkable.Handled = true;
                    checkable.IsChecked = new bool?(false);
                }
                return false;
            }

            if (checkable != null)
            {
                checkable.Handled = true;
                checkable.IsChecked = new bool?(this.ViewerMainViewModel.PageMode == PageMode.FitWidth);
            }

            return this.ViewerMainViewModel.PreviewViewChecked;
        }

        private void SetFitWidth(object parameter)
        {
            this.ViewerMainViewModel.PageMode = PageMode.FitWidth;
        }

        private bool CanExecuteFitPage(object parameter)
        {
            var checkable = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
            // Follows the same rules as fit width, checked when PageMode is FitPage.
            if (this.ViewerMainViewModel.PreviewViewModel?.IsSingleNonPagedPreview ?? false)
            {
                if (checkable != null)
                {
                    checkable.Handled = true;
                    checkable.IsChecked = new bool?(false);
                }
                return false;
            }

            if (checkable != null)
            {
                checkable.Handled = true;
                checkable.IsChecked = new bool?(this.ViewerMainViewModel.PageMode == PageMode.FitPage);
            }

            return this.ViewerMainViewModel.PreviewViewChecked;
        }

        private void SetFitPage(object parameter)
        {
            this.ViewerMainViewModel.PageMode = PageMode.FitPage;
        }

        private bool CanExecuteShowDeliveryPanel(object parameter)
        {
            var checkable = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
            if (checkable != null)
            {
                checkable.Handled = true;
                checkable.IsChecked = new bool?(this.ViewerMainViewModel.ShowDeliveryPanel);
            }

            // Enabled only when no preview mode is active, an output report is current, and the
            // report is shown (ViewWhat Report or Both).
            return this.ViewerMainViewModel.ActivePreviewMode == ActivePreviewType.None
                   && this.ViewerMainViewModel.CurrentOutputReport != null
                   && (ViewWhatState == ViewWhat.Report || ViewWhatState == ViewWhat.Both);
        }

        private void ToggleDeliveryPanel(object parameter)
        {
            this.ViewerMainViewModel.ShowDeliveryPanel = !this.ViewerMainViewModel.ShowDeliveryPanel;
        }

        private bool CanExecuteShrinkToFit(object parameter)
        {
            var checkable = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
            if (checkable != null)
            {
                checkable.Handled = true;
                checkable.IsChecked = new bool?(this.ViewerMainViewModel.ShrinkToFitIsChecked);
            }

            // Needs the main view model to allow shrink-to-fit, no active preview mode, and the
            // report shown (Report or Both).
            return this.ViewerMainViewModel.ShrinkToFitIsEnabled
                   && this.ViewerMainViewModel.ActivePreviewMode == ActivePreviewType.None
                   && (this.ViewWhatState == ViewWhat.Both || this.ViewWhatState == ViewWhat.Report);
        }

        private void ToggleShrinkToFit(object parameter)
        {
            // Acts only in the preview view and when IsShrinkToFitCandidate supplies both the
            // preview view model and the output report; otherwise the command does nothing.
            if (this.ViewerMainViewModel.CurrentView is PreviewView && this.ViewerMainViewModel.IsShrinkToFitCandidate(out var previewVM, out var outputReport))
            {
                //Toggle
                outputReport.OverriddenDeliveryDefinition.ShrinkToFit = !outputReport.OverriddenDeliveryDefinition.ShrinkToFit;
                //For the first page in a paged document, this check can avoid setting the shrink to fit property more than once
                foreach (var pageThumbNail in previewVM.PageThumbnails)
                {
                    // Each thumbnail is mapped back to its output report, and only thumbnails of
                    // the toggled report take the new value; thumbnails without a report are
                    // skipped.
                    var pageOR = previewVM.PageRendering.GetOutputReportByPageThumbnail(pageThumbNail);
                    if (pageOR != null && pageOR.Equals(outputReport))
                    {
                        pageThumbNail.ShrinkToFit = outputReport.OverriddenDeliveryDefinition.ShrinkToFit;
                    }
                }

                // The main view model reprocesses only after the definition and the thumbnails
                // carry the new flag.
                this.ViewerMainViewModel.ProcessShrinkToFitToggle();
            }
        }

        private bool CanExecuteFind(object parameter)
        {
            // Find is enabled only when no page processing is running, no preview mode is active,
            // a preview with paged output exists, and the report is shown.
            return !this.ViewerMainViewModel.PageProcessingInProgress &&
                   this.ViewerMainViewModel.ActivePreviewMode == ActivePreviewType.None &&
                   this.ViewerMainViewModel.PreviewViewModel != null &&
                   this.ViewerMainViewModel.PreviewViewModel.HasPagedOutput &&
                   (this.ViewerMainViewModel.ViewWhatState == ViewWhat.Both || this.ViewerMainViewModel.ViewWhatState == ViewWhat.Report);
        }

        private void ToggleFindMode(object parameter)
        {
            // Each run flips the main view model's find mode.
            this.ViewerMainViewModel.FindModeEnabled = !this.ViewerMainViewModel.FindModeEnabled;
        }
    }
}
