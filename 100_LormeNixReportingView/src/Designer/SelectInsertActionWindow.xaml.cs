using System.Windows;
using System.Windows.Input;

using ActiproSoftware.Windows.Controls.Docking;


namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// A dialog window to select how inserted content is applied.
    /// </summary>
    public partial class SelectInsertActionWindow : BaseWindow
    {
        /// <summary>
        /// Public constructor.
        /// </summary>
        public SelectInsertActionWindow()
        {
            InitializeComponent();    

            // Wire in the WindowsClosing event for the dockSite
            _dockSite.WindowsClosing += OnToolWindowsClosing;

            // Wire in the Loaded to set the focus on the first button
            Loaded += OnLoaded;
        }

        #region OnToolWindowsClosing Event Handling

        // Event raised when any window is closed in the dockSite
        private void OnToolWindowsClosing(object sender, DockingWindowsEventArgs e)
        {
            // Any tool window in the dock site closing ends the whole dialog, since the dock site
            // hosts only this one menu.
            Close();    // Close our containing window
        }

        #endregion OnToolWindowsClosing Event Handling

        #region OnLoaded Event Handling

        /// <summary>
        /// Window loaded event handler.  Set the focus on the ReplaceContent button.
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Args for the event</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the replace-content button, so Enter picks that action by default.
            FocusManager.SetFocusedElement(this, _replaceContentButton);
        }
        #endregion

        /// <summary>
        /// Clearing the docking menu items removes the dock site's built-in window options from
        /// this dialog.
        /// </summary>
        private void DockSiteMenuOpening(object sender, DockingMenuEventArgs e)
        {
            if (e != null && e.Menu != null && e.Menu.Items != null)
            {
                e.Menu.Items.Clear();
            }
        }
    }
}
