/*
 * Shows a dialog window that keeps which of three help contexts it was opened for and exposes it
 * read-only; the constructor loads the markup and then hands the window to
 * WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for SelectFilterWindow.xaml
    /// </summary>
    public partial class SelectFilterWindow : BaseWindow
    {
        private HelpContextKey _helpContext;

        public HelpContextKey HelpContext
        {
            get { return _helpContext; }
        }

        public enum HelpContextKey
        {
            ComposerContext,
            ComposerHeaderAndFooterContext,
            CollationFlow
        }

        public SelectFilterWindow(HelpContextKey helpContext)
        {
            _helpContext = helpContext;

            InitializeComponent();
            // This runs after InitializeComponent, so the helper receives the fully loaded window.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
