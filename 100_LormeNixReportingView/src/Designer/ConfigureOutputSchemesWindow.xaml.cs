/*
 * Code-behind for a dialog window that shows a wait cursor from the start of XAML loading until
 * the Loaded event, and opens a search panel on Ctrl+F.
 */
using System.Windows;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for ConfigureOutputSchemesWindow.xaml
    /// </summary>
    public partial class ConfigureOutputSchemesWindow : BaseWindow
    {
        /// <summary>
        /// Set in the constructor and cleared on the first Loaded event, so the original cursor is
        /// restored only once.
        /// </summary>
        private WindowWaitCursorOverride _cursorOverride;

        public ConfigureOutputSchemesWindow()
        {
            // This is created before InitializeComponent because XAML loading calls BeginInit,
            // which uses this field without a null check.
            _cursorOverride = new WindowWaitCursorOverride(this);
            this.Loaded += new RoutedEventHandler(OnLoaded);
            InitializeComponent();
            Helper.WindowHelper.MakeDialogWindow(this);
        }

        public override void BeginInit()
        {

            _cursorOverride.ApplyWaitCursor();

            base.BeginInit();
        }

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // HasFlag only checks that Control is among the pressed modifiers, so Ctrl+Shift+F
            // also opens the search panel.
            if (e.Key == System.Windows.Input.Key.F && e.KeyboardDevice.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control))
            {
                _schemeSelectionUC.ShowSearchPanel();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Event handler for loading.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // After the window is loaded, restore the original cursor
            if (_cursorOverride != null)
            {
                _cursorOverride.RestoreOriginalCursor();
                _cursorOverride = null;
            }
        }
    }
}
