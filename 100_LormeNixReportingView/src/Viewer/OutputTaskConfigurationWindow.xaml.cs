/*
 * Hosts the output-task dialog and shows a wait cursor from the start of XAML initialisation until
 * the window has loaded. The cursor override is created before InitializeComponent, BeginInit
 * applies the wait cursor, and OnLoaded restores the original cursor and drops the override so the
 * restore happens once. It also sorts task gallery items into categories and maps Ctrl+F to the
 * selection control's search panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.ProjectLibrary;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for OutputTaskConfigurationWindow.xaml
    /// </summary>
    public partial class OutputTaskConfigurationWindow
        : BaseWindow
    {
        private WindowWaitCursorOverride _cursorOverride;


        #region Constructors (1) 

        public OutputTaskConfigurationWindow()
        {
            // Assigned ahead of InitializeComponent because BeginInit, which uses this field, can
            // run during that call.
            _cursorOverride = new WindowWaitCursorOverride(this);
            Loaded += OnLoaded;
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
        #endregion Constructors 

        #region Event Handlers (3) 

        /// <summary>
        /// Triggered when a controls target is updated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Data.DataTransferEventArgs"/> instance containing the event data.</param>
        private void OnTargetUpdated_TaskGallery(object sender, DataTransferEventArgs e)
        {
            PopupGallery gallery = sender as PopupGallery;
            foreach (object o in gallery.Items)
            {
                OutputTaskDependencyObject item = o as OutputTaskDependencyObject;
                // Each item supplies its own category name, so the gallery groups items by what
                // MakeGalleryCategoryName returns.
                PopupGallery.SetCategory(item, item.MakeGalleryCategoryName());
            }

            // Switching to another value and back to null changes the property twice, so the
            // filter is applied again with the new categories even when it was already null.
            gallery.FilterCategory = "All";
            gallery.FilterCategory = null;
        }

        #endregion Event Handlers 

        #region Methods (2) 

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Ctrl+F is marked handled so no later handler sees it, while every key still goes on
            // to the base handler.
            if (e.Key == Key.F && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
            {
                _reportingItemSelectionUC.ShowSearchPanel();
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        public override void BeginInit()
        {
            _cursorOverride.ApplyWaitCursor();
            base.BeginInit();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_cursorOverride != null)
            {
                _cursorOverride.RestoreOriginalCursor();
                // Clearing the field after restoring means any later Loaded event does nothing.
                _cursorOverride = null;
            }
        }

        #endregion Methods 
    }
}
