using LormeNix.Reporting.Controls.WPF.Control;
using LormeNix.Reporting.Controls.WPF.Control.ViewModels;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Designer.Entities;
using LormeNix.Reporting.Resources.Customization;
using System.Windows;
using System.Windows.Controls.Primitives;
using LormeNixResources = LormeNix.Reporting.Resources.Properties.Resources;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Window for defining lists of embedded values
    /// </summary>
    public partial class EditEmbeddedValueListsWindow : BaseWindow
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the EditEmbeddedValueListsWindow class
        /// </summary>
        public EditEmbeddedValueListsWindow()
        {
            this.InitializeComponent();

            WindowHelper.MakeDialogWindow(this);

            // The toolbar layout depends on the measured column width, so it cannot be adjusted in
            // the constructor before the window is loaded.
            this.Loaded += EditEmbeddedValueListsWindow_Loaded;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// First call of window, update the toolbar on initial display
        /// </summary>
        /// <param name="sender">The object that is the source of the EditEmbeddedValueListsWindow_Loaded event</param>
        /// <param name="e">What occured in the loaded event</param>
        private void EditEmbeddedValueListsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed so the first-display adjustment happens once; after that, splitter
            // drags keep the toolbar aligned.
            Loaded -= EditEmbeddedValueListsWindow_Loaded;

            AdjustToolbar();
        }

        /// <summary>
        /// If the divider moves, the toolbar must be adjusted
        /// </summary>
        /// <param name="sender">The object that is the source of the DragDelta event</param>
        /// <param name="e">What occured in the event</param>
        private void DividerGridSplitter_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Fires on every drag step, so the toolbar follows the divider as it moves and not
            // only when the drag ends.
            AdjustToolbar();
        }

        /// <summary>
        /// Keep the toolbar sections left and right aligned
        /// </summary>
        private void AdjustToolbar()
        {
            // Width.Value is the pixel width of the list column, starting at 200 and never below
            // its 150 minimum, so the left and right button groups are laid out against the list's
            // current width.
            ToolbarHelper.AdjustTwoPartToolbar(_toolbarBorder, _leftToolbarStackPanel, _rightToolbarStackPanel,
                _listColumnDefinition.Width.Value);
        }

        #endregion
    }
}
