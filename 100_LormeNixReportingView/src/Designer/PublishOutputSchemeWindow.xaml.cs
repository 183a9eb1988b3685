using System;
using System.Windows;
using System.Windows.Input;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Provides an interface to allow the user to select an output scheme from a list.
    /// </summary>
    public partial class PublishOutputSchemeWindow : BaseWindow
    {
        /// <summary>
        /// Overridden cursor
        /// </summary>
        private WindowWaitCursorOverride _cursorOverride = null;

        #region Constructors

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="PublishOutputSchemeWindow"/> class.
        /// </summary>
        // --------------------------------------------------------------------------------------------------------------
        public PublishOutputSchemeWindow()
        {
            // The override is created before InitializeComponent because XAML loading calls
            // BeginInit, which uses this field.
            _cursorOverride = new WindowWaitCursorOverride(this);

            // Hooked before InitializeComponent, so the wait cursor is always cleared once the
            // window is loaded.
            Loaded += OnLoaded;

            InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }

        #endregion Constructors

        #region BaseWindow Overrides

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Set the mouse cursor to a busy spinning cursor, until onLoaded when the cursor is restored.
        /// </summary>
        // --------------------------------------------------------------------------------------------------------------
        public override void BeginInit()
        {
            // The wait cursor stays on while the XAML and its bound data load, and OnLoaded clears
            // it.
            _cursorOverride.ApplyWaitCursor();
            base.BeginInit();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // HasFlag also matches Ctrl+Shift+F or Ctrl+Alt+F, because it only checks that the
            // Control bit is set.
            if (e.Key == Key.F && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
            {
                _schemeSelectionUC.ShowSearchPanel();
                // Marked handled so the keystroke is not routed on to other handlers after the
                // search panel opens.
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }
        #endregion

        #region Methods

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Called when this window is loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        // --------------------------------------------------------------------------------------------------------------
        private void OnLoaded(Object sender, RoutedEventArgs e)
        {
            // The null check and reset make the restore run only once, even if Loaded is raised
            // again.
            if (_cursorOverride != null)
            {
                _cursorOverride.RestoreOriginalCursor();
                _cursorOverride = null;
            }
        }

        #endregion Methods
    }
}
