/*
 * Backs the live preview pane: it keeps the designer's main view model, builds the surface view
 * model that shows the preview pages, and offers a refresh command that is enabled whenever the
 * preview is stale and hands the rebuild back to the main view model.
 */
using System.Windows.Input;

using LormeNix.Reporting.Controls;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class LivePreviewViewModel : BaseViewModel
    {
        #region Cache

        private DesignerMainViewModel _designerMainViewModel;
        private LivePreviewSurfaceViewModel _livePreviewSurfaceViewModel;

        #endregion


        #region Properties

        /// <summary>
        /// Gets the main window view model.
        /// </summary>
        public DesignerMainViewModel DesignerMainViewModel { get { return _designerMainViewModel; } }

        /// <summary>
        /// Gets/sets the live preview surface.
        /// </summary>
        public LivePreviewSurfaceViewModel LivePreviewSurfaceViewModel
        {
            get { return _livePreviewSurfaceViewModel; }
            set { UpdateProperty(nameof(LivePreviewSurfaceViewModel), ref _livePreviewSurfaceViewModel, value); }
        }

        #endregion


        #region Commands

        public ICommand RefreshPreviewCommand { get; private set; }

        #endregion


        #region Constructor

        public LivePreviewViewModel(DesignerMainViewModel designerMainViewModel)
        {
            _designerMainViewModel = designerMainViewModel;

            // The surface gets this instance and the main view model, so it can reach both;
            // writing the field directly raises no property change.
            _livePreviewSurfaceViewModel = new LivePreviewSurfaceViewModel(this, DesignerMainViewModel);

            // Commands.
            RefreshPreviewCommand = new DelegateCommand(RefreshPreview, CanRefreshPreview);
        }

        #endregion


        #region Command Processing

        /// <summary>
        /// Determines if the refresh preview command can be executed.
        /// </summary>
        private bool CanRefreshPreview(object parameter)
        {
            // With no design report the null becomes false and the command stays enabled; with a
            // report whose preview is fresh, !true gives false and it is disabled.
            return !(DesignerMainViewModel.DesignReport?.IsLivePreviewFresh ?? false);
        }

        /// <summary>
        /// Refreshes the preview.
        /// </summary>
        private void RefreshPreview(object parameter)
        {
            DesignerMainViewModel.RefreshLivePreview();
        }

        #endregion
    }
}
