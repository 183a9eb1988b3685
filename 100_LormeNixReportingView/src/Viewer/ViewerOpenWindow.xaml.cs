using System.Windows;
using System.Windows.Input;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for ViewerOpenWindow.xaml
    /// </summary>
    public partial class ViewerOpenWindow : BaseWindow
    {
        #region private members

        private WindowWaitCursorOverride _cursorOverride = null;

        #endregion //private members

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewerOpenWindow() : this(false)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="asMainWindow">Indicates whether the window is to be hosted as the application "main" window or as a modal dialog window.</param>
        public ViewerOpenWindow(bool asMainWindow)
        {
            // Created before InitializeComponent because XAML loading calls BeginInit on this
            // window, and the BeginInit override uses this field; constructed later it would still
            // be null there.
            _cursorOverride = new WindowWaitCursorOverride(this);

            // The wait cursor applied in BeginInit stays until this handler restores it once
            // loading finishes.
            this.Loaded += new RoutedEventHandler(OnLoaded);

            InitializeComponent();

            // Mark the window as either the "main" window for the application, or a dialog window.
            if (asMainWindow)
            {
                LormeNix.Reporting.Helper.WindowHelper.MakeMainWindow(this);
            }
            else
            {
                LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);
            }

            // Explicitly control "themeing" of controls for which auto-themeing is not working as expected.
            LormeNix.Reporting.Helper.WindowHelper.FixupActiproPopupButtonTheme(this._previewPopupBtn);
        }

        /// <summary>
        /// Applies the wait cursor before initialization begins.
        /// </summary>
        public override void BeginInit()
        {
            _cursorOverride.ApplyWaitCursor();

            base.BeginInit();
        }

        /// <summary>
        /// Intercept key events, directing Ctrl+F key down to be handled by the child control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The masked test also matches Ctrl+Shift+F and Ctrl+Alt+F, since only the Control bit
            // is checked.
            if (e.Key == Key.F && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // Show the search panel in the reporting item view.  This will also set focus to the primary search text box.
                this._reportingItemSelectionUC.ShowSearchPanel();

                // Set the handled property to true to prevent the child controls (or this window) from performing any other action.
                e.Handled = true;
            }

            // Runs even when the key was handled above, so base processing still happens; Handled
            // stops routed handlers that don't request handled events.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Handler for the FrameworkElement.Loaded event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again if the window re-enters the visual tree; clearing the field
            // makes the restore happen only the first time.
            if (_cursorOverride != null)
            {
                _cursorOverride.RestoreOriginalCursor();
                _cursorOverride = null;
            }
        }
    }
}
