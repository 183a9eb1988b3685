/*
 * Shows a dialog whose two-part toolbar is laid out against the width of the preview area. That
 * layout is recomputed when the window's load handler runs and again whenever the preview border
 * changes size.
 */
namespace LormeNix.Reporting.View.FrameImage
{
    using System.Windows;

    using LormeNix.Reporting.Helper;
    using LormeNix.Reporting.View.CollectionViews;

    /// <summary>
    /// Interaction logic for FrameImageConfigurationWindow.xaml
    /// </summary>
    public partial class FrameImageConfigurationWindow : BaseWindow
    {
        public FrameImageConfigurationWindow()
        {
            InitializeComponent();

            WindowHelper.MakeDialogWindow(this);

            // Subscribed after InitializeComponent, because that call is what creates
            // _previewBorder; every later resize re-runs the toolbar layout.
            this._previewBorder.SizeChanged += this.PreviewBorder_SizeChanged;
        }

        #region Private Event Handlers
        /// <summary>
        /// Puts keyboard focus on the options menu, then sizes the toolbar here rather than in the
        /// constructor, since ActualWidth stays 0 until WPF has laid out the window.
        /// </summary>
        private void FrameImageConfigurationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this._optionsMenu.Focus();

            this.AdjustToolbar();
        }

        private void PreviewBorder_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.AdjustToolbar();
        }
        #endregion Private Event Handlers

        #region Utility Methods
        /// <summary>
        /// Passes the preview's current ActualWidth, along with the toolbar border and both stack
        /// panels, to the shared helper.
        /// </summary>
        private void AdjustToolbar()
        {
            ToolbarHelper.AdjustTwoPartToolbar(this._toolbarBorder, this._leftToolbarStackPanel, this._rightToolbarStackPanel, this._previewBorder.ActualWidth);
        }
        #endregion Utility Methods
    }
}
