/*
 * Sets up a dialog window with no logic of its own: it builds the XAML content and then applies
 * the shared dialog styling.
 */
namespace LormeNix.Reporting.View.FrameImage
{
    using System.Windows;
    using System.Windows.Controls;
    using LormeNix.Reporting.Helper;
    using LormeNix.Reporting.View.CollectionViews;

    /// <summary>
    /// Interaction logic for LoggingOptionsWindow.xaml
    /// </summary>
    public partial class LoggingOptionsWindow : BaseWindow
    {
        public LoggingOptionsWindow()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that the helper works on the fully built window.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
