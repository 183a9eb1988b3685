using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Controls.Helper;
using LormeNix.Reporting.BusinessEntities.Plugin;
using DevExpress.Xpf.Grid;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// The window for sort selection
    /// </summary>
    public partial class SelectSortWindow : BaseWindow
    {
        /// <summary>
        /// Identifies which help topic applies to the context the window was opened from.
        /// </summary>
        public enum HelpContextKey
        {
            ComposerContext,
            CollationFlow
        }

        private HelpContextKey _helpContext;
        public HelpContextKey HelpContext { get { return _helpContext; } }


        /// <summary>
        /// Create a new instance
        /// </summary>
		public SelectSortWindow(HelpContextKey helpContext)
			: base()
		{
            // Stored before InitializeComponent so the value is already set while the XAML is
            // being constructed.
            _helpContext = helpContext;

			// Required to initialize variables
			this.InitializeComponent();

			// In a dialog
			WindowHelper.MakeDialogWindow(this);
		}

        /// <summary>
        /// Marking the event handled keeps the double-click on the sort-order button from reaching
        /// the list. The button is meant to toggle the order only, not act on the row.
        /// </summary>
        private void ToggleSortOrder_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Prevent events from bubbleing up
            // Double-clicking the toggle button sorts the corresponding items
            e.Handled = true;
        }
    }
}
